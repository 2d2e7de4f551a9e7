/*
 * On click, flips an integer PlayerPrefs key between 1 and 0 and saves it. It then sets the child
 * label to labelOn or labelOff.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
/// <summary>
/// toggle prefs on/off
/// </summary>
public class UIButtonTogglePref : MonoBehaviour
{
	public string targetedPref;
	public string labelOn;
	public string labelOff;
	
	private int intOnValue = 1;
	private int intOffValue = 0;
	
	private UIButton button;
	private UILabel label;

	void Start ()
	{
		button=gameObject.GetComponent<UIButton>();
		label = button.GetComponentInChildren<UILabel>();

		ManageColor();
	}

	void ManageColor ()
	{
		// A missing key reads as 1, so an unset pref counts as on. Any value other than 1 counts
		// as off, and the next click then writes 1.
		if(PlayerPrefs.GetInt(targetedPref, 1)==intOnValue)
		{
			label.text=labelOn;
		}
		else
		{
			label.text=labelOff;
		}

		button.isEnabled=true;
	}

	void OnClick()
	{
		if(PlayerPrefs.GetInt(targetedPref, 1)==intOnValue)
		{
			PlayerPrefs.SetInt(targetedPref,intOffValue);
		}
		else
		{
			PlayerPrefs.SetInt(targetedPref,intOnValue);
		}

		PlayerPrefs.Save();

		ManageColor();
	}
}
