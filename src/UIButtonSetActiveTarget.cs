/*
 * On click, plays a button sound and sets target active or inactive according to value. With
 * pauseGame, value true saves the current time scale and freezes time at 0, while false restores
 * the saved scale. When manageAds is set, the banner is shown or hidden at the same time.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
/// <summary>
/// functions for buttons in menu
/// </summary>
public class UIButtonSetActiveTarget : MonoBehaviour {

	public GameObject target;
	public bool value;
	
	public bool pauseGame;
	public bool manageAds = true;
	private float previousTimeScale = 1f;
	
	public virtual void OnClick() {
		AudioManager.PlaySound(Sounds.SFX_BUTTON);
		if (target != null) {
			target.SetActive(value);
		}
		if (pauseGame) {
			
			if (!value) {
				if (manageAds) {
					Singleton<SceneManager>.Instance.DisplayBanner(false);
				}
				Time.timeScale = previousTimeScale;
			}
			if (value) {
				if (manageAds) {
					Singleton<SceneManager>.Instance.DisplayBanner(true);
				}
				previousTimeScale = Time.timeScale;
				Time.timeScale = 0;
			}
		}
	}	
}
