/*
 * Plays an entrance animation each time the object is enabled: a move from an offset position, a
 * scale from a given size, or a fade in from transparent. The object is kept at zero scale until
 * the end of the first frame and then restored. iTween calls playsound on this object when the
 * tween starts.
 */
using UnityEngine;
using System.Collections;

public class SlideAppear : MonoBehaviour {
	
	public Type type = Type.MOVEFROM;
	
	public float speed; // the speed of animating
	public float delay;
	/// <summary>
	/// Zero means not yet recorded; an object whose authored scale is zero records it again on
	/// every enable.
	/// </summary>
	private Vector3 originalScale = Vector3.zero;

	public float offsetV;
	public float offsetH;
	public float offsetP;

	public iTween.LoopType looptype;
	public iTween.EaseType easeType;

	public bool ignoretimescale;

	private Vector3 startingPos;
	
	public enum Type {
		MOVEFROM = 1,
		SCALEFROM = 2,
		FADE = 3,
	};

	void OnEnable () {

		if(originalScale == Vector3.zero){
			originalScale = transform.localScale;
			// Hidden until the coroutine restores the scale, so it never shows in its final place
			// before the animation.
			transform.localScale = Vector3.zero;
		}

		StartCoroutine(StartAnimation());
	}

	IEnumerator StartAnimation(){

		yield return new WaitForEndOfFrame();
		
		
		transform.localScale = originalScale;
		// Stops any tween still running from an earlier enable before starting a new one.
		iTween.Stop(gameObject);
		
		// This overwrites the field, so the delay stays at zero for later enables too.
		if(ignoretimescale)
			delay = 0f;

		if(type == Type.MOVEFROM){
			// Animates from the current position shifted by (offsetH, offsetV, offsetP) back to
			// where it is.
			iTween.MoveFrom(gameObject, iTween.Hash("delay",delay,"position",transform.position+new Vector3(offsetH,offsetV,offsetP), "time", speed, "looptype", looptype, "easetype",easeType, "ignoretimescale", ignoretimescale, "onstart", "playsound", "onstarttarget", gameObject));
		}
		if(type == Type.SCALEFROM){
			// Here the offsets are used as the starting scale, not as a shift.
			iTween.ScaleFrom(gameObject, iTween.Hash("delay",delay,"scale",new Vector3(offsetH,offsetV,offsetP), "time", speed, "looptype", looptype, "easetype",easeType, "ignoretimescale", ignoretimescale, "onstart", "playsound", "onstarttarget", gameObject));
		}
		if(type == Type.FADE){
			iTween.ColorFrom(gameObject, iTween.Hash("delay",delay,"a",0, "time", speed, "looptype", looptype, "easetype",easeType, "ignoretimescale", ignoretimescale, "onstart", "playsound", "onstarttarget", gameObject));
		}

	}

	void playsound(){
		AudioManager.PlaySound(AudioManager.Whoosh);
	}
}
