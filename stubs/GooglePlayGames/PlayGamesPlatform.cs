// Stand-in for the Google Play Games plug-in (GooglePlayGames), a sign-in service: Activate makes it
// Social's platform, sign-in succeeds, and achievements, scores and screens print.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		bool signedIn;

		public static void Activate() {
			if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		/// <summary>
		/// Sign-in here always succeeds and calls back at once, unlike the real service, which can
		/// fail or wait for the player.
		/// </summary>
		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			Print("signed in");
			callback(true);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback) {
			Print("achievement " + id + " " + progress);
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			Print("score " + board + " " + score);
			callback(signedIn);
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback) {
			Print("achievement " + id + " +" + steps);
			callback(signedIn);
		}

		public void ShowAchievementsUI() { Print("achievements screen"); }
		public void ShowLeaderboardUI() { Print("leaderboards screen"); }
		public void ShowLeaderboardUI(string id) { Print("leaderboard " + id); }

		static void Print(string what) { Console.WriteLine("[play games] " + what); }
	}
}
