/*
 * Plays looping background music and indexed one-shot sounds through a cached instance that Get
 * resolves from the "_AudioManager" object. Awake keeps that object across scene loads, applies
 * the saved volume, then starts the music.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{

	public const int Boom =0;
	public const int Button =1;
	public const int Glass =2;
	public const int Load =3;
	public const int Whoosh =4;

	protected static AudioManager instance;


	public AudioClip Music;
	private AudioSource MusicSource;
	public AudioSource[] sounds;

	public static AudioManager Get(){
		if(instance==null){
			instance = GameObject.Find ("_AudioManager").GetComponent<AudioManager>();
		}
		return instance;
	}

	void Awake(){
		DontDestroyOnLoad (gameObject);
		// Uses full volume (1) when no "Volume" preference has been saved yet.
		AudioListener.volume =  PlayerPrefs.GetFloat("Volume",1f);
		PlayMusic ();
	}

	public static void PlayMusic(){
		// The null check on MusicSource means repeated calls add only one AudioSource and do not
		// restart the music.
		if(Get()!=null && Get ().MusicSource==null){
			Get ().MusicSource = Get ().gameObject.AddComponent<AudioSource>();
			Get ().MusicSource.loop =true;
			Get ().MusicSource.volume =0.6f;
			Get ().MusicSource.clip = Get ().Music;
			Get ().MusicSource.Play();
		}
	}

	/// <summary>
	/// The -1 volume tells the overload below to keep the source's own volume.
	/// </summary>
	public static void PlaySound(int soundId){
		PlaySound (soundId, -1);
	}

	public static void PlaySound(int soundId, float volume){
		if(Get ()!=null && Get().sounds!=null && soundId < Get().sounds.Length){
			// For example, PlaySound(Glass, 0.5f) sets sounds[2] to 0.5 before playing it, while
			// PlaySound(Glass) plays it at its current volume.
			if(volume !=-1){
				Get ().sounds[soundId].volume =volume ;
			}
			Get ().sounds[soundId].Play();
		}
	}
}
