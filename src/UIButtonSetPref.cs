/*
 * On click, stores value under the key name and saves.
 */
using UnityEngine;

public class UIButtonSetPref: MonoBehaviour {

	public string name;
	public int value;

	public virtual void  OnClick (){
		PlayerPrefs.SetInt(name, value);
		PlayerPrefs.Save();
	}
}
