/*
 * On click, calls a shareText method on the current Android activity, passing subject, text and
 * the chooser title. The special text "progress" is replaced with a summary built from the saved
 * story, challenge and endless scores.
 */
using UnityEngine;

public class UIButtonShareText:MonoBehaviour {

	public string intentTitle;
	public string subject;
	public string text;
	
	public virtual void OnClick(){

		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.ixdavia.unitynative.IxdaViaNativeActivity");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic <AndroidJavaObject>("currentActivity");

		// The field itself is overwritten, so later clicks on this component send the summary
		// built on the first click.
		if(text == "progress"){
			float score = PlayerPrefs.GetFloat("Score_Challenge",0f);
			text = "My Twin Runners' progress:\nStory "+(PlayerPrefs.GetInt("UnlockedLevel",1)-1)+"/"+LevelManager.STORYLEVELS+" - The Challenge:"+score.ToString("00.0")+"% - Endless:"+PlayerPrefs.GetInt("Score_Endless",0)+"\nWanna beat me ? : http://twinrunners.example/get";
		}

		currentActivity.Call("shareText", subject, text, intentTitle);	
	}
}
