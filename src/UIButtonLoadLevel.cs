/*
 * On click, loads the scene whose name is set in LevelName.
 */
using UnityEngine;

public class UIButtonLoadLevel : MonoBehaviour {

	public string LevelName;

	public virtual void OnClick() {
		Application.LoadLevel(LevelName);
	}
	
}
