using UnityEngine;

public class LevelSucess : MonoBehaviour {

	private UILabel label;
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		// levelNb is read once, when the label starts.
		label.text = "Level " + LevelManager.levelNb;
	}
}
