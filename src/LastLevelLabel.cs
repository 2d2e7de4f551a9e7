/*
 * Hides its object unless the saved unlocked level, which defaults to 1, is above the number of
 * story levels.
 */
using UnityEngine;

public class LastLevelLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("UnlockedLevel", 1) <= LevelManager.STORYLEVELS)
		{
			gameObject.SetActive(false);
		}
	}
}
