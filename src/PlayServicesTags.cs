/*
 * Wraps Google Play Games sign-in and the reporting of achievements and leaderboard scores,
 * holding their identifiers as constants. A saved "SocialState" flag records the outcome of the
 * last sign-in attempt.
 */
using GooglePlayGames;
using UnityEngine;

public class PlayServicesTags{

	public static bool firstLaunch = true; 
	public const string ACH_HARD_UH_ = "YOUR_ACHIEVEMENT_ID_HARD_UH";
	public const string ACH_PERSEVERANCE = "YOUR_ACHIEVEMENT_ID_PERSEVERANCE";
	public const string ACH_ENDLESS__NOT_SO_ENDLESS_ = "YOUR_ACHIEVEMENT_ID_NOT_SO_ENDLESS";
	public const string ACH_ENDLESS__AWESOME_RUN = "YOUR_ACHIEVEMENT_ID_AWESOME_RUN";
	public const string ACH_THE_CHALLENGE__WELCOME_HERE = "YOUR_ACHIEVEMENT_ID_WELCOME_HERE";
	public const string ACH_THE_CHALLENGE__TWICE_MORE = "YOUR_ACHIEVEMENT_ID_TWICE_MORE";
	public const string ACH_THE_CHALLENGE__WELL_DONE_ = "YOUR_ACHIEVEMENT_ID_WELL_DONE";
	public const string ACH_THE_CHALLENGE__MASTER = "YOUR_ACHIEVEMENT_ID_MASTER";
	public const string LEAD_THE_CHALLENGE = "YOUR_LEADERBOARD_ID_THE_CHALLENGE";
	public const string LEAD_ENDLESS_MODE = "YOUR_LEADERBOARD_ID_ENDLESS_MODE";

	public static void ManageConnect(){
		ManageConnect(false);
	}

	public static void ManageConnect(bool force){

		GooglePlayGames.PlayGamesPlatform.Activate();

		// Signs in automatically only when the last attempt succeeded (state 1). The default of
		// -1, or a failed attempt (0), needs force to try again.
		if((!Social.localUser.authenticated && PlayerPrefs.GetInt("SocialState",-1) == 1) || force){
			// Set to 0 before trying, so an attempt that never reports back is not retried on the
			// next automatic call.
			PlayerPrefs.SetInt("SocialState",0);
			PlayerPrefs.Save();

			Social.localUser.Authenticate((bool success) => {

				if(success)
					PlayerPrefs.SetInt("SocialState",1);
				else
					PlayerPrefs.SetInt("SocialState",0);
				
				PlayerPrefs.Save();

			});
		}
	}

	private static void serviceNotReadyHandler(string error) {
		Debug.Log("Service is not ready");
	}
	private static void serviceReadyHandler() {
		Debug.Log("Service is ready");
	}

	/// <summary>
	/// Increments an incremental achievement by step; nothing is sent when the user is not signed
	/// in.
	/// </summary>
	public static void ReportProgress(string tag, int step){
		if(Social.localUser.authenticated)
			((PlayGamesPlatform) Social.Active).IncrementAchievement (tag, step, success => {});
	}

	/// <summary>
	/// Reports 100 percent progress, which unlocks a standard achievement.
	/// </summary>
	public static void UnlockAchievement(string tag){
		if(Social.localUser.authenticated)
			Social.ReportProgress(tag, 100.0 ,(bool success) => { });
	}

	/// <summary>
	/// ReportScore takes the score first and the leaderboard id second.
	/// </summary>
	public static void SubmitScore(string tag, long score){
		if(Social.localUser.authenticated)
			Social.ReportScore(score, tag, (bool success) => {});
	}

}
