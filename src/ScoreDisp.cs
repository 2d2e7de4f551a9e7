/*
 * Fills a UILabel with a saved score, chosen by the type string: the challenge percentage, the
 * endless score, or the story levels cleared.
 */
using UnityEngine;

public class ScoreDisp : MonoBehaviour {
	public string type;
	private UILabel label;

	void Start () {
		label = GetComponent<UILabel>();

		if(type == "Challenge"){
			float score = PlayerPrefs.GetFloat("Score_Challenge",0f);
			// Formats with two integer digits and one decimal, e.g. 7.5 becomes "07.5%".
			label.text = score.ToString("00.0")+"%";
		}
		if(type == "Endless"){
			float score = PlayerPrefs.GetInt("Score_Endless",0);
			label.text = score.ToString();
		}
		if(type == "Story"){
			// UnlockedLevel counts the next level to play, so 4 shows "3/" and the level total.
			// Any other type leaves the label unchanged.
			int score = PlayerPrefs.GetInt("UnlockedLevel",1)-1;
			label.text = score.ToString()+"/"+LevelManager.STORYLEVELS;
		}
	
	}
	
	void Update () {
	
	}
}
