/*
 * Makes a Unity button open a Google Play Games screen on click if the local user is signed in,
 * otherwise it asks PlayServicesTags to connect; each frame it shows the child sprite at half
 * opacity while signed out.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIButtonOpenLeaderboard : MonoBehaviour {

	public string leaderboardId;

	private UILabel buttonLabel;
	private UISprite buttonSprite;
	private UIButton button;
	
	void Awake () {

		buttonLabel = GetComponentInChildren<UILabel>();
		buttonSprite = GetComponentInChildren<UISprite>();
		button = GetComponent<UIButton>();

	}
	
	public virtual void OnClick () {

	    if (Social.localUser.authenticated) {

			// The values "achievements" and "leaderboards" open the full lists, and any other
			// string is passed as one leaderboard's id.
			if (leaderboardId=="achievements") {
				((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowAchievementsUI();

			} else if (leaderboardId=="leaderboards") {
				((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI();
			}else {

				((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboardId);
			}

		} else {

			PlayServicesTags.ManageConnect(true);
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (Social.localUser.authenticated) {
			buttonSprite.color = new Color(1f,1f,1f,1f);
		} else {
			buttonSprite.color = new Color(1f,1f,1f,0.5f);
		}
	}
}
