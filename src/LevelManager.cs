/*
 * Runs a level. StartGame releases every block set and then starts a chain in which each block is
 * placed after the previous one, beginning from starter. Each Block calls LoadNextBlock again as
 * the followed transform nears its end. The static mode picks the array that feeds the chain; in
 * endless mode the next block is a random unused one whose difficulty is within a limit that grows
 * with distance. EndGame stops the camera, notifies the surviving ninja, records stats and shows
 * the panel and score for the current mode.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : Singleton<LevelManager> {
	
	/// <summary>
	/// Values for the static mode field; STORY reads its blocks from a scene object named after
	/// levelNb.
	/// </summary>
	public const int CHALLENGE = 1;
	public const int STORY = 5;
	public const int STORYLEVELS = 20; // levels with the possibility to go to the next level.
	public const int ENDLESS = 10;
	public const int TESTS = 100;
	
	public Ninja yin;
	public Ninja yang;
	public Block starter;
	
	public bool levelIsRunning = true;
	public static int mode;
	public UIPanel playPanel;
	public UIPanel endPanel;
	public UIPanel successPanel;
	
	public Block[] challengeRun;
	public Block[] endlessBlocks;
	public Block[] tests;
	public static int levelNb = 0;
	public Block[] level;
	
	public Transform myTransform;
	public UILabel score;
	private int actualBlock;
	private bool reverse;

	private CamTranslation camtranslation;
    public GameObject light;

	private int endlessDifficulty = 1;
	private Block actualEndless;
	
	void Start () {
		camtranslation = GetComponent<CamTranslation>();
		camtranslation.doMove = false;
		yin.gameObject.SetActive(false);
		yang.gameObject.SetActive(false);
		myTransform = transform;
	}

	
	public void StartGame()
	{
        StartCoroutine(StartLevelEndofFrame());
	}

    IEnumerator StartLevelEndofFrame()
    {
        yield return new WaitForEndOfFrame();
        camtranslation.doMove = true;
        yin.gameObject.SetActive(true);
        yang.gameObject.SetActive(true);
        levelIsRunning = true;
        reverse = false;

        // actualBlock counts the blocks placed so far; 0 means the next block follows starter.
        actualBlock = 0;
        if (challengeRun != null)
            for (int i=0; i < challengeRun.Length; i++)
                challengeRun[i].Release();

        if (endlessBlocks != null)
            for (int i = 0; i < endlessBlocks.Length; i++)
                endlessBlocks[i].Release();

        if (mode == STORY)
            level = GameObject.Find("/Levels/Lvl" + levelNb).GetComponent<Level>().levels;
        if (level != null)
            for (int i = 0; i < level.Length; i++)
                level[i].Release();
		LoadNextBlock();
		Singleton<SceneManager>.Instance.googleAnalytics.LogEvent("Game", "Start", "Mode-"+mode, levelNb);
    }
	
	public void LoadNextBlock()
	{
		// Mode challenge.
		if (mode == CHALLENGE)
		{
            // LoadBlock increments actualBlock only after placing, so the previous block is the
            // array entry just before actualBlock.
            Block previousBlock = (actualBlock == 0) ? starter : challengeRun[actualBlock - 1];
            if (actualBlock < challengeRun.Length)
                StartCoroutine(LoadBlock(challengeRun[actualBlock], previousBlock));
		}
		
		// Mode endless
		if (mode == ENDLESS)
		{
			// In endless mode actualEndless holds the last block placed, so it becomes the
			// previous block before a new one is picked.
			Block previousBlock = (actualBlock == 0) ? starter : actualEndless;
			actualEndless = GetRandomFreeBlock();
            StartCoroutine(LoadBlock(actualEndless, previousBlock));
		}

		// Mode Story
		if (mode == STORY)
		{
			Block previousBlock = (actualBlock == 0) ? starter : level[actualBlock - 1];
			if(actualBlock < level.Length)
			StartCoroutine(LoadBlock(level[actualBlock], previousBlock));
		}

		// tests
		if (mode == TESTS)
		{
			Block previousBlock = (actualBlock == 0) ? starter : tests[actualBlock - 1];

			if(actualBlock < tests.Length)
			StartCoroutine(LoadBlock(tests[actualBlock], previousBlock));
		}
	}

    IEnumerator LoadBlock(Block actual, Block previous)
    {
        actual.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        // The flip is applied before MoveAfter because placement uses the block's scale.
        actual.InverseYin(reverse);
        actual.MoveAfter(previous);
        // change endless difficulty
        if (yin.transform.position.z > 150)
        {
            // The level is set from yin's z: above 50 gives 2, above 100 gives 3 and above 150
            // gives 4; below 50 it keeps its earlier value, which starts at 1.
            endlessDifficulty = 4;
            Debug.Log("VeryHard");
        }
        else if (yin.transform.position.z > 100)
        {
            endlessDifficulty = 3;
            Debug.Log("Hard");
        }
        else if (yin.transform.position.z > 50)
        {
            endlessDifficulty = 2;
            Debug.Log("Medium");
        }


        // A Reverse block toggles reverse, so every later block is flipped until the next Reverse
        // block.
        if (actual.difficulty == Block.Difficulty.Reverse)
            reverse = !reverse;
        actualBlock++;
    }

	/// <summary>
	/// Draws random indexes until one is unused and at or below endlessDifficulty.
	/// </summary>
	protected Block GetRandomFreeBlock()
	{
		while(true)
		{
			int i = Random.Range(0, endlessBlocks.Length);
			if(!endlessBlocks[i].used && endlessBlocks[i].getDifficultyInt() <= endlessDifficulty)
			{
				return endlessBlocks[i];
			}
		}		
	}
	
	IEnumerator showPubDelayed(GoogleMobileAds.Api.InterstitialAd ad)
	{
		yield return new WaitForSeconds(1);
		ad.Show();
		CameraFade.StartAlphaFade(Color.white, true, 1);
	}
	
	/// <summary>
	/// Ends the run once, with yin as the reference ninja; any levelNb other than 0 counts as
	/// success.
	/// </summary>
	public void EndGame()
	{
		if (levelIsRunning)
		{
			levelIsRunning = false;
			if (levelNb != 0)
				StartCoroutine(EndGame(yin, true, false));
			else
				StartCoroutine(EndGame(yin, false, false));
		}
	}
	
	public void EndGame(Ninja fautif)
	{
		if (levelIsRunning)
		{
			// A ninja behind z 0 reloads the scene after a second instead of ending the run, and
			// levelIsRunning stays true.
			if(fautif.transform.position.z < 0)
			{
				StartCoroutine(WaitAndReload());
			}
			else
			{
				levelIsRunning = false;
				StartCoroutine(EndGame(fautif, false, false));
			}
		}
	}
	
	IEnumerator EndGame(Ninja fautif, bool success, bool displayAds)
	{
		// Whichever ninja did not cause the end is told that its twin is dead.
		Ninja other = (fautif == yin) ? yang : yin;
		other.TwinIsDead();
		camtranslation.doMove = false;
		if(displayAds)
		{
			yield return new WaitForSeconds(1);
		}
		else
		{
			yield return new WaitForEndOfFrame();
		}
		playPanel.gameObject.SetActive(false);
		Singleton<SceneManager>.Instance.DisplayBanner(true);
		
		// Counts the games played in PlayerPrefs.
		PlayerPrefs.SetInt("nbGames", PlayerPrefs.GetInt("nbGames", 0)+1);
		PlayerPrefs.Save();
		
		PlayServicesTags.ReportProgress("YOUR_ACHIEVEMENT_ID_BEGINNER", 1);

		AudioManager.PlaySound(Sounds.error);
		SwitchEndPanel(fautif, success);
	}
	
	private void SwitchEndPanel(Ninja fautif, bool success)
	{
		if (mode == ENDLESS)
		{
			EndEndLess(fautif);
		}
		else if (mode == CHALLENGE)
		{
			EndChallenge(fautif, success);
		}
		else if (mode == STORY)
		{
			EndStory(fautif, success);
		}
		else if (mode == TESTS)
		{
			endPanel.gameObject.SetActive(true);
			score.text = "Tests !";
		}
	}
	
	private void EndEndLess(Ninja fautif)
	{
		endPanel.gameObject.SetActive(true);
		// The score is z times 10, truncated: z 12.34 gives 123.
		int result = (int)(fautif.transform.position.z * 10);
		score.text = result.ToString("0");
		Singleton<SceneManager>.Instance.googleAnalytics.LogEvent("Game", "Endless", "End", result);
		
		if(result > PlayerPrefs.GetInt("Score_Endless", 0))
		{
			PlayerPrefs.SetInt("Score_Endless", result);
			PlayerPrefs.Save();
			if(result > 1000)
			{			
				PlayServicesTags.UnlockAchievement("YOUR_ACHIEVEMENT_ID_ENDLESS_1000");
			}
		}
		
		if(result < 30)
		{
			PlayServicesTags.UnlockAchievement("YOUR_ACHIEVEMENT_ID_ENDLESS_UNDER_30");
		}
		PlayServicesTags.SubmitScore("YOUR_LEADERBOARD_ID_ENDLESS", result);
	}
	
	private void EndChallenge(Ninja fautif, bool success)
	{
		Singleton<SceneManager>.Instance.DisplayBanner(true);
		
		if(success)
		{
			endPanel.gameObject.SetActive(true);
		}
		else
		{
			endPanel.gameObject.SetActive(true);
		}
		float size = 0;
		// The total length sums every challengeRun block except the last.
		for (int i=0; i< challengeRun.Length-1; i++)
		{
			size += challengeRun[i].getBlockSize();
		}
		// This is the share of that length reached, clamped to 0..100: z 45 over a size of 180
		// gives 25.0%.
		float result = fautif.transform.position.z / size * 100;
		if (result < 0)
			result = 0;
		if (result > 100)
			result = 100;
		score.text =  result.ToString("00.0") + "%";
		Singleton<SceneManager>.Instance.googleAnalytics.LogEvent("Game", "Challenge", "End", (long)result);
		
		if (result > PlayerPrefs.GetFloat("Score_Challenge", 0))
		{
			PlayerPrefs.SetFloat("Score_Challenge", result);
			PlayerPrefs.Save();
		}
		
		// The best integer z is stored separately from the best percentage.
		if ((int)fautif.transform.position.z > PlayerPrefs.GetInt("Score_Challenge_Pos", 0))
		{
			PlayerPrefs.SetInt("Score_Challenge_Pos", (int)fautif.transform.position.z);
			PlayerPrefs.Save();
		}
		
		// Achievements
		// 25% challenge
		if (result > 25)
		{
			PlayServicesTags.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CHALLENGE_QUARTER");
		}
		
		// 50 % challenge
		if (result > 50)
		{
			PlayServicesTags.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CHALLENGE_HALF");
		}
		
		// 75% challenge
		if (result > 75)
		{
			PlayServicesTags.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CHALLENGE_THREE_QUARTERS");
		}
		
		// 100% challenge
		if (result == 100)
		{
			PlayServicesTags.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CHALLENGE_COMPLETE");
		}
		
		// The leaderboard receives tenths of a percent: 25.0 becomes 250.
		PlayServicesTags.SubmitScore("YOUR_LEADERBOARD_ID_CHALLENGE", (long)(result*10));
	}
	
	private void EndStory(Ninja fautif, bool success)
	{
		score.text = " ";
		// The faulty ninja is notified here too, after EndGame has already notified the other one.
		fautif.TwinIsDead();
		
		if(success)
		{
			// The unlocked level advances only when the highest unlocked level is cleared:
			// clearing level 3 with 3 unlocked saves 4.
			if (levelNb >= PlayerPrefs.GetInt("UnlockedLevel", 1))
			{
				PlayerPrefs.SetInt("UnlockedLevel", levelNb+1);
				PlayerPrefs.Save();
			}
			Singleton<SceneManager>.Instance.googleAnalytics.LogEvent("Game", "Story", "Success", levelNb);

			successPanel.gameObject.SetActive(true);
		}
		else
		{
			//failure
			Singleton<SceneManager>.Instance.googleAnalytics.LogEvent("Game", "Story", "Loose", levelNb);
			endPanel.gameObject.SetActive(true);
		}
	}
	
	IEnumerator WaitAndReload()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel("proto");
	}

    public void ColorizeLight(Color color)
    {
        // Tweens the light's color to the given color over 0.3 seconds with an expo ease-out.
        iTween.ColorTo(light, iTween.Hash("delay", 0f, "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo,
          "color", color));
    }
	
	public float CamTranslationSpeed()
	{
        return camtranslation.translationSpeed;
	}
	
	public void CamTranslationSpeed(float speed)
	{
		camtranslation.translationSpeed = speed;
	}
}
