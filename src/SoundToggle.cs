/*
 * On click, sets global volume to 1 minus its current value, so 1 becomes 0 and 0 becomes 1. It
 * then saves the result as the Volume pref and shows Sound:ON or Sound:OFF.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour {
	
	private UILabel textbutton;

	void Start() {
		textbutton = GetComponentInChildren<UILabel>();
		RefreshText();
	}

	public virtual void OnClick() {
		AudioListener.volume = 1 - AudioListener.volume;
		PlayerPrefs.SetFloat("Volume", AudioListener.volume);
		PlayerPrefs.Save();
		RefreshText();
	}
	
	public void RefreshText() {
		textbutton.text = "Sound:" + ((AudioListener.volume == 0) ? "OFF" : "ON");
	}
}
