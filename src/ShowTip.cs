/*
 * Works as a trigger zone for the Player-tagged collider: on entry it fades in the tip panel and
 * an optional linked sprite, and on exit it fades them out. If marked as ending, entry also ends
 * the game through the LevelManager singleton. A best-score tip moves itself along z to the stored
 * best distance for the current mode, or deactivates when none is saved.
 */
using UnityEngine;

/// <summary>
/// Display feedback when the player collides with a defined collider
/// </summary>
public class ShowTip : MonoBehaviour {
	
	public UIPanel panel;
	public string text;
	public bool isBestTip = false;
	public UILabel tipLbl;
	public UISprite spriteLinked;
	
	public bool isEnding = false;
	
	void Start () {
		if (spriteLinked != null) {
			spriteLinked.alpha = 0;
		}
		if (isBestTip) {
			float distanceBestScore = 0;
			if (LevelManager.mode == Mode.ENDLESS) {
				// The endless score is scaled by 0.1 to get a distance, so a stored 1500 places
				// the tip at z = 150.
				distanceBestScore = PlayerPrefs.GetInt("Score_Endless", 0) * 0.1f;
			}
			else if (LevelManager.mode == Mode.CHALLENGE) {
				distanceBestScore = PlayerPrefs.GetInt("Score_Challenge_Pos", 0);
			}
			
			if (distanceBestScore == 0) {
				gameObject.SetActive(false);
			}
			else{
				gameObject.transform.position = new Vector3(0f, 0f, distanceBestScore);
			}
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			if (isEnding) {
				Singleton<LevelManager>.Instance.EndGame();
			}
			if (text != string.Empty) {
				tipLbl.text = text;
				TweenAlpha.Begin(panel.gameObject, 0.3f, 1f);
			}
			if (spriteLinked != null) {
				TweenAlpha.Begin(spriteLinked.gameObject, 0.3f, 1f);
			}
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.tag == "Player") {
			if (text != string.Empty) {
				TweenAlpha.Begin(panel.gameObject, 0.3f, 0);
			}
			if (spriteLinked != null) {
				TweenAlpha.Begin(spriteLinked.gameObject, 0.5f, 0);
			}
		}
	}
	
}
