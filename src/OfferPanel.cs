/*
 * Shows an offer panel once per install when showOneTime is set, using a saved flag, and fills its
 * labels when DispOffer is called.
 */
using UnityEngine;

public class OfferPanel : MonoBehaviour {
	public UILabel title;
	public UILabel body;
	public UILabel button;
	public UIPanel titlePanel;

	public bool showOneTime;

	void Start () {
		if(showOneTime){
			if(PlayerPrefs.GetInt("hasShowTR2",0)==0){
				PlayerPrefs.SetInt("hasShowTR2",1);
				PlayerPrefs.Save();
			}
			else{
				// Later starts hide the panel, but DispOffer still reactivates it.
				gameObject.SetActive(false);
			}
		}
	}

	public void DispOffer(string e_title, string e_body, string e_button){
		gameObject.SetActive(true);

		title.text = e_title;
		body.text = e_body;
		button.text = e_button;
	}

}
