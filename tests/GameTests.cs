using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as example/ does, from a fresh PlayerPrefs file, plays steps, and reads
// what the player would see: printed panels and labels, saved prefs, what a stand-in was asked to show.
public class GameTests {
	/// <summary>
	/// Holds everything printed since the last Run; Then slices it by length, so this writer has to
	/// stay the console's output between calls.
	/// </summary>
	StringWriter output;
	string prefsFile;

	/// <summary>
	/// Prefs come as space-separated key=value pairs and each becomes one line, so "nbGames=22
	/// AskForRate=0" writes two entries and a value cannot hold a space. The three static fields
	/// are reset because they outlive the previous test.
	/// </summary>
	string Run(string steps, string prefs = "") {
		prefsFile = Path.GetTempFileName();
		File.WriteAllText(prefsFile, prefs.Replace(' ', '\n'));
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
		SceneManager.state = SceneManager.TITLE;
		LevelManager.mode = 0;
		LevelManager.levelNb = 0;
		output = new StringWriter();
		Console.SetOut(output);
		Program.Run(new StringReader(steps));
		return output.ToString();
	}

	/// <summary>
	/// Notes the captured length before stepping so that only the new text is returned. Without a
	/// prior Run, output is null and this throws.
	/// </summary>
	string Then(string steps) {
		int from = output.GetStringBuilder().Length;
		Program.Steps(new StringReader(steps));
		return output.ToString().Substring(from);
	}

	/// <summary>
	/// The '=' is part of the prefix, so asking for Score_Challenge never matches the
	/// Score_Challenge_Pos line. A key that was never saved gives null.
	/// </summary>
	string Saved(string key) {
		var line = File.ReadAllLines(prefsFile).FirstOrDefault(l => l.StartsWith(key + "="));
		return line == null ? null : line.Substring(key.Length + 1);
	}

	static LevelManager Level { get { return Singleton<LevelManager>.Instance; } }

	/// <summary>
	/// Counts non-overlapping occurrences as the number of pieces minus one; for example, "a-b-c"
	/// split on "-" gives 3 pieces and so 2.
	/// </summary>
	static int Count(string text, string part) {
		return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
	}

	[Fact]
	public void MenusOpenOnTheTitleAndGoBackFromEachScreen() {
		Assert.Contains("[panel] Title", Run(""));
		Assert.Contains("[panel] LevelChoice", Then("send SceneManager ChooseLevel"));
		Assert.Contains("[panel] Title", Then("send SceneManager GoBack"));
		string back = Then("send SceneManager StartEndless\nwait 1\nsend SceneManager GoBack\nwait 1");
		// Searching only after the load sound checks the title panel shown on the way back, not
		// the one printed at start; if the sound never plays, IndexOf gives -1 and Substring
		// throws.
		Assert.Contains("[panel] Title", back.Substring(back.IndexOf("[sound] Load")));
		Then("send SceneManager GoBack");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EndlessRunScoresTenTimesTheDistanceAndReportsIt() {
		string run = Run("send SceneManager StartEndless\nwait 20", "SocialState=1");
		string score = Saved("Score_Endless");
		Assert.Contains("[label] Score: " + score + "\n", run);
		// The saved score must equal ten times the z of one twin's mini cubes, truncated by the
		// int cast; for example, z 42.37 gives 423.
		Assert.Contains(int.Parse(score), new[] { Level.yin, Level.yang }.Select(n => (int)(n.miniCubes.transform.position.z * 10)));
		Assert.Contains("[play games] achievement YOUR_ACHIEVEMENT_ID_BEGINNER +1", run);
		Assert.Contains("[play games] score YOUR_LEADERBOARD_ID_ENDLESS " + score, run);
		Assert.Contains("[panel] EndGame", run);
	}

	[Fact]
	public void ChallengeScoresThePercentOfAllBlocksButTheLastClampedTo100() {
		string run = Run("send SceneManager StartChallenge\nwait 12");
		Assert.Contains("[label] Score: 74.7%", run);
		Assert.Equal("14", Saved("Score_Challenge_Pos"));
		// StartsWith because the float is saved with round-trip formatting and may carry more
		// digits than the one-decimal label.
		Assert.StartsWith("74.7", Saved("Score_Challenge"));
		// Holding Space at 3.4 s clears the first obstacle, so the run reaches block 24 and the
		// percentage is clamped to 100.
		run = Run("send SceneManager StartChallenge\nwait 3.4\nhold Space\nwait 0.2\nrelease Space\nwait 10");
		Assert.Contains("[label] Score: 100.0%", run);
		Assert.Equal("24", Saved("Score_Challenge_Pos"));
	}

	[Fact]
	public void StoryLevelEndsUnlocksTheNextAndGoesOn() {
		string run = Run("send SceneManager ChooseLevel\nsend SceneManager NextLevel 1\nsend SceneManager ChangeState 10\nwait 30");
		Assert.Contains("[label] LevelSuccess: Level 1", run);
		Assert.Contains("[panel] Success", run);
		Assert.Equal("2", Saved("UnlockedLevel"));
		run = Then("send SceneManager NextLevel 2\nwait 20");
		Assert.Contains("Game Story Loose 2", run);
		Assert.Contains("[panel] EndGame", run);
		Assert.Equal("2", Saved("UnlockedLevel"));
		// A level number past the last one sends the player back to the level list.
		run = Then("send SceneManager NextLevel 21\nwait 1");
		Assert.Contains("[panel] LevelChoice", run);
	}

	[Fact]
	public void TestModeEndsWithTests() {
		Assert.Contains("[label] Score: Tests !", Run("send SceneManager StartTests\nwait 20"));
	}

	[Fact]
	public void ControlsJumpSlideAndRestart() {
		Run("send SceneManager StartChallenge\nwait 3.4\nsend Jump OnPress true\nwait 0.2\nsend Jump OnPress false\nwait 1.4\nhold RightControl");
		var yin = Level.yin.transform;
		while (yin.position.z < 25) Engine.Frame();
		Input.Release(KeyCode.RightControl);
		Then("wait 0.08");
		Assert.True(yin.localScale.y < 0.15f, "stays low while wedged under the bar");
		Then("wait 0.3");
		Assert.True(yin.localScale.y > 0.25f);
		Then("wait 10");
		Assert.Equal("42", Saved("Score_Challenge_Pos"));
		// Sliding through under the bar must leave yin active and past z 26, and Escape must then
		// log screen 10.
		Run("send SceneManager StartChallenge\nwait 3.4\nhold Space\nwait 0.2\nrelease Space\nwait 1.4\nsend Slide OnPress true\nwait 1\nsend Slide OnPress false\nwait 0.5");
		Assert.True(Level.yin.gameObject.activeSelf);
		Assert.True(Level.yin.transform.position.z > 26);
		Assert.Contains("[analytics] screen Screen-Disp-10", Then("hold Escape\nwait 0.1\nrelease Escape\nwait 0.1"));
	}

	[Fact]
	public void DeathsByObstacleAndDriftBurstTheTwinAndBehindZeroReload() {
		string run = Run("send SceneManager StartChallenge\nwait 5");
		Assert.Contains("[animator] Boom", run);
		Assert.False(Level.yin.gameObject.activeSelf);
		Assert.True(GameObject.Find("YangCubes").activeSelf);
		// Holding Space during the replay here still ends in EndGame, while in the next replay a
		// jump at 0.7 s survives.
		run = Then("send SceneManager Replay\nwait 2\nhold Space\nwait 1\nrelease Space");
		Assert.Contains("[panel] EndGame", run);
		run = Then("send SceneManager Replay\nwait 0.7\nhold Space\nwait 2\nrelease Space");
		// Two logs of screen 10 mean both the replay and the jump were followed without an EndGame
		// panel.
		Assert.Equal(2, Count(run, "[analytics] screen Screen-Disp-10"));
		Assert.DoesNotContain("[panel] EndGame", run);
	}

	[Fact]
	public void TrackChainsFlipsReleasesAndRunsItsZones() {
		Run("");
		// The blocks are read before StartTests so that aside keeps the parked position that is
		// expected back once test1 is released.
		Block test1 = Level.tests[0], test3 = Level.tests[2];
		Vector3 aside = test1.transform.position;
		string run = Then("send SceneManager StartTests\nwait 2.5");
		var tile = test1.transform.Find("MovingTile/Tile");
		Assert.Contains("[sound] Tile", run);
		Assert.True(tile.position.y > 0.7f);
		Assert.Equal(10, test1.GetBegin().position.z, 3);
		Then("wait 1.6");
		// Inside the speed zone the camera runs at 7.5 and the light's green moves off 1; both are
		// back to 5 and 1 after it.
		Assert.Equal(7.5f, Level.CamTranslationSpeed());
		Assert.NotEqual(1, Level.light.GetComponent<Light>().color.g);
		Assert.False(test1.transform.Find("SpeedZone/Glass").gameObject.activeSelf);
		Then("wait 1.6");
		Assert.Equal(5, Level.CamTranslationSpeed());
		Assert.Equal(1, Level.light.GetComponent<Light>().color.g);
		Assert.False(test1.gameObject.activeSelf);
		Assert.True(test1.transform.Find("SpeedZone/Glass").gameObject.activeSelf);
		Assert.Equal(aside, test1.transform.position);
		Assert.Equal(30, test3.GetBegin().position.z, 3);
		// The third test block is laid flipped, with a y scale of -1, and Release sets it back to
		// 1.
		Assert.Equal(-1, test3.transform.localScale.y);
		Then("wait 0.35");
		Assert.True(Level.yang.transform.position.y < -0.4f, "pushed in the Reverse zone");
		Assert.Contains("[label] Score: Tests !", Then("wait 3"));
		test3.Release();
		Assert.Equal(1, test3.transform.localScale.y);
	}

	[Fact]
	public void PauseStopsTheRunAndResumesAfterTheCountdown() {
		string run = Run("send SceneManager StartEndless\nwait 1.5\nsend SceneManager OnApplicationFocus false\nwait 0.1");
		Assert.Contains("[panel] Pause", run);
		float z = Level.yin.transform.position.z;
		Then("wait 1");
		// While paused, time stands still, so yin's z must not change over a whole second.
		Assert.Equal(z, Level.yin.transform.position.z);
		run = Then("send Resume OnClick\nwait 2.5");
		Assert.Contains("[label] Count: 3\n", run);
		Assert.Contains("[label] Count: 2\n", run);
		// Time stays frozen through the 3-2-1 countdown and only returns to 1 a second later.
		Assert.Equal(0, Time.timeScale);
		run = Then("wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Level.yin.transform.position.z > z);
	}

	[Fact]
	public void SoundPlaysMusicAndEffectsAndTheToggleIsKept() {
		string run = Run("send SceneManager ChooseLevel\nsend SceneManager GoBack");
		Assert.Contains("[sound] Music", run);
		Assert.Contains("[sound] Button", run);
		run = Then("send Sound OnClick\nsend SceneManager StartEndless");
		Assert.Contains("[label] SoundLabel: Sound:OFF", run);
		Assert.DoesNotContain("[sound]", run);
		Assert.Equal("0", Saved("Volume"));
		// A stored Volume of 0 mutes from the first frame, with no sound at all and the OFF label.
		run = Run("", "Volume=0");
		Assert.Contains("[label] SoundLabel: Sound:OFF", run);
		Assert.DoesNotContain("[sound]", run);
	}

	[Fact]
	public void MenuLabelsShowScoresLastLevelAndSuccess() {
		string run = Run("send SceneManager ChooseLevel\nwait 0.1", "Score_Challenge=7.5 Score_Endless=423 UnlockedLevel=21");
		// The challenge record is padded to two integer digits, so 7.5 shows as "07.5%".
		Assert.Contains("[label] ScoreChallenge: 07.5%", run);
		Assert.Contains("[label] ScoreEndless: 423", run);
		// UnlockedLevel 21 counts as all 20 levels done and brings up the LastLevel panel, which a
		// fresh file does not.
		Assert.Contains("[label] ScoreStory: 20/20", run);
		Assert.Contains("[panel] LastLevel", run);
		Assert.DoesNotContain("[panel] LastLevel", Run("send SceneManager ChooseLevel\nwait 0.1"));
	}

	[Fact]
	public void EpisodesSwitchOnTheLevelList() {
		string run = Run("send SceneManager ChooseLevel\nwait 0.1");
		Assert.Contains("[panel] Episode1", run);
		run = Then("send Next OnClick\nwait 0.1");
		Assert.Contains("[panel] Episode2", run);
		Assert.False(GameObject.Find("Episodes").transform.Find("Episode1").gameObject.activeSelf);
		Assert.Equal("2", Saved("ActualEpisode"));
		Assert.Contains("[panel] Episode1", Then("send Previous OnClick\nwait 0.1"));
	}

	[Fact]
	public void PreferenceButtonsToggleAMissingPrefFromOn() {
		Assert.Contains("[label] RatePromptLabel: Rate prompt: ON", Run(""));
		Assert.Contains("Rate prompt: OFF", Then("send RatePrompt OnClick"));
		Assert.Equal("0", Saved("AskForRate"));
		Assert.Contains("Rate prompt: ON", Then("send RatePrompt OnClick"));
		Assert.Equal("1", Saved("AskForRate"));
		// A stored 5 reads as OFF, so only a missing key starts the label at ON.
		Assert.Contains("[label] RatePromptLabel: Rate prompt: OFF", Run("", "AskForRate=5"));
	}

	[Fact]
	public void AdsComeEvery120SecondsChartboostFirstThenAdmobInGame() {
		string run = Run("send SceneManager loadAdmobAd\nwait 121\nsend SceneManager StartEndless\nwait 1\nsend SceneManager GoBack\nwait 1");
		Assert.Contains("[ad] Chartboost interstitial", run);
		Assert.DoesNotContain("[ad] AdMob", run);
		Assert.Contains("[ad] banner hidden", run);
		run = Then("wait 121\nsend SceneManager StartEndless\nsend SceneManager InterstitialIsOk\nwait 1");
		Assert.Contains("[panel] Interstitial", run);
		Assert.Contains("[ad] AdMob interstitial", run.Substring(run.IndexOf("[panel] Interstitial")));
		run = Then("send SceneManager GoBack\nwait 1");
		Assert.DoesNotContain("interstitial", run);
	}

	[Fact]
	public void NoAdsFeatureStopsInterstitialsAndBanner() {
		string run = Run("wait 121\nsend SceneManager StartEndless\nwait 20\nsend SceneManager GoBack\nwait 1", "Feature_NO_ADS=1");
		Assert.DoesNotContain("[ad]", run);
	}

	[Fact]
	public void RatePromptEvery23rdGamePausesUntilAnswered() {
		string start = "send SceneManager StartEndless\nwait 0.5\nsend SceneManager Replay\nwait 1";
		// Games are counted from the saved nbGames: starting at 21 gives no prompt, starting at 22
		// gives one, and AskForRate=0 suppresses it.
		Assert.DoesNotContain("[panel] Rate", Run(start, "nbGames=21"));
		Assert.DoesNotContain("[panel] Rate", Run(start, "nbGames=22 AskForRate=0"));
		Assert.Contains("[panel] Rate", Run(start, "nbGames=22"));
		// The prompt holds the game at a time scale of 0 until RateNow is clicked, which opens the
		// store link and saves AskForRate as 0.
		Assert.Equal(0, Time.timeScale);
		string run = Then("send RateNow OnClick");
		Assert.Contains("[url] market://", run);
		Assert.Equal("0", Saved("AskForRate"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void OffersRedeemRestoreUnlockAndShowOnce() {
		string run = Run("send Redeem OnClick\nsend RedeemInput OnInput GIFT1\nsend Redeem OnClick");
		Assert.Contains("[panel] Offer", run);
		Assert.Equal("1", Saved("hasShowTR2"));
		Assert.Equal(1, Count(run, "[batch] code"));
		Assert.Contains("[batch] code GIFT1 refused", run);
		Assert.Equal(1, Count(Then("send BatchManager Restore"), "[label] OfferTitle: Nothing ?"));
		// A hand-built offer is pushed straight through the plugin, so its feature is saved as
		// Feature_X and its title label is printed.
		var offer = new Batch.Offer();
		offer.AdditionalParameters["title"] = "Welcome gift";
		offer.Features.Add(new Batch.Feature { Reference = "X" });
		Singleton<BatchManager>.Instance.BatchPlugin.DeliverOffer(offer);
		Assert.Equal("1", Saved("Feature_X"));
		// The whole captured output is searched because the delivery happens outside Then.
		Assert.Contains("[label] OfferTitle: Welcome gift", output.ToString());
		// A saved hasShowTR2=1 keeps the offer panel from appearing at start.
		Assert.DoesNotContain("[panel] Offer", Run("wait 0.1", "hasShowTR2=1"));
	}

	[Fact]
	public void PlayGamesSignsInThenOpensTheScreens() {
		Run("wait 0.1");
		var sprite = GameObject.Find("Achievements").GetComponentInChildren<UISprite>();
		// The Achievements sprite stays at half alpha while signed out and goes to full once the
		// first click signs in.
		Assert.Equal(0.5f, sprite.color.a);
		string run = Then("send Achievements OnClick");
		Assert.Contains("[play games] signed in", run);
		Assert.DoesNotContain("screen", run);
		Assert.Equal("1", Saved("SocialState"));
		Assert.Equal(1, sprite.color.a);
		Assert.Contains("[play games] achievements screen", Then("send Achievements OnClick"));
		Assert.Contains("[play games] leaderboards screen", Then("send Leaderboards OnClick"));
	}

	[Fact]
	public void PlayGamesReportsNothingWhileSignedOut() {
		Assert.DoesNotContain("[play games]", Run("send SceneManager StartEndless\nwait 20"));
	}

	[Fact]
	public void ShareLinkAndLoadLevelButtons() {
		string run = Run("send Share OnClick\nsend More OnClick\nsend Reload OnClick\nwait 0.1", "UnlockedLevel=4 Score_Endless=99");
		// Story shows UnlockedLevel minus one (4 gives 3/20), and a missing challenge score is
		// shown as 00.0%.
		Assert.Contains("currentActivity.shareText(Twin Runners, My Twin Runners' progress:\nStory 3/20 - The Challenge:00.0% - Endless:99", run);
		Assert.Contains("[url] http://twinrunners.example/more", run);
		Assert.Equal(2, Count(run, "[analytics] screen Screen-Disp-0"));
	}

	[Fact]
	public void AnalyticsLogsScreensAndEvents() {
		string run = Run("send SceneManager StartTests\nwait 0.1\nsend SceneManager GoBack\nwait 1");
		Assert.Equal(2, Count(run, "[analytics] screen Screen-Disp-0"));
		Assert.Contains("[analytics] event Game Start Mode-100 0", run);
	}

	class Marker : MonoBehaviour {}

	[Fact]
	public void SingletonPersistentFindsTheSceneOneOrMakesOneThatStays() {
		Run("");
		Assert.Same(GameObject.Find("SceneManager").GetComponent<SceneManager>(), SingletonPersistent<SceneManager>.Instance);
		var made = SingletonPersistent<Marker>.Instance;
		Assert.NotNull(made);
		Then("send Reload OnClick\nwait 0.1");
		// The Marker made on demand survives the reload, and the singleton hands back that same
		// instance.
		Assert.True(made != null);
		Assert.Same(made, SingletonPersistent<Marker>.Instance);
	}

	[Fact]
	public void EndlessDifficultyRisesAt50And100And150AndPicksFreeBlocksOfIt() {
		Run("send SceneManager StartEndless\nwait 0.1");
		Block[] blocks = Level.endlessBlocks;
		string[] steps = { "Medium", "Hard", "VeryHard" };
		// Runs i = 0 to 3: yin is set at z = 50·i + 0.5, a block is loaded, one frame passes, and
		// the printed difficulty lines must be the first i names of steps.
		for (int i = 0; i <= steps.Length; i++) {
			// By the second threshold the used blocks must be one of difficulty 0 and two of
			// difficulty 1.
			if (i == 2) Assert.Equal(new[] { 0, 1, 1 }, blocks.Where(b => b.used).Select(b => b.getDifficultyInt()).OrderBy(d => d));
			if (i >= 2)
				foreach (var block in blocks) block.used = block.getDifficultyInt() != i;
			Level.yin.transform.position = new Vector3(0, 0.25f, 50 * i + 0.5f);
			Level.LoadNextBlock();
			Engine.Frame();
			Assert.Equal(steps.Take(i), output.ToString().Split('\n').Where(l => steps.Contains(l)));
		}
		// Ends with every block used, so each load at i = 2 and i = 3 has to take a free block of
		// that difficulty.
		Assert.True(blocks.All(b => b.used));
	}

	[Fact]
	public void RecordsAreKeptOnlyWhenBeaten() {
		// A lower run must not overwrite a higher saved record, for either endless or challenge
		// mode.
		Run("send SceneManager StartEndless\nwait 20", "Score_Endless=5000");
		Assert.Equal("5000", Saved("Score_Endless"));
		Run("send SceneManager StartChallenge\nwait 12", "Score_Challenge=80 Score_Challenge_Pos=30");
		Assert.Equal("80", Saved("Score_Challenge"));
		Assert.Equal("30", Saved("Score_Challenge_Pos"));
	}

	[Fact]
	public void StoryUnlocksOnlyFromTheFurthestLevel() {
		// Finishing level 1 with level 5 already unlocked must leave UnlockedLevel at 5.
		Run("send SceneManager ChooseLevel\nsend SceneManager NextLevel 1\nsend SceneManager ChangeState 10\nwait 30", "UnlockedLevel=5");
		Assert.Equal("5", Saved("UnlockedLevel"));
	}

	[Fact]
	public void BestScoreMarkerStandsAtTheRecordOrHides() {
		string replay = "send SceneManager StartEndless\nsend SceneManager Replay\nwait 1";
		Run(replay);
		// Without a saved record, no BestScore object can be found.
		Assert.Null(GameObject.Find("BestScore"));
		string run = Run(replay + "\nwait 12", "Score_Endless=80");
		// The marker stands at the record divided by ten, the inverse of score = 10 × distance: 80
		// gives z 8.
		Assert.Equal(8, GameObject.Find("BestScore").transform.position.z);
		Assert.Contains("[label] TipLabel: Best score!", run);
	}
}
