/*
 * Runs the menu and in-game UI as a small state machine, and manages interstitial and banner ads.
 * The static state outlives the reload of the "proto" scene, so Start rebuilds whichever screen
 * was chosen before the reload. GoBack, Replay and NextLevel reload the scene, and ChangeState
 * switches panels without a reload. Ads come from Chartboost and AdMob. They are skipped when the
 * saved "Feature_NO_ADS" flag is set, and interstitials are limited to one every two minutes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;

public class SceneManager : Singleton<SceneManager> {
	public const int TITLE = 0;
	public const int GAME = 10;
	public const int LEVELS = 11;
	public const int LEAVE = 20;
	public static int state = TITLE;
	public UIPanel title;
	public UIPanel ingame;
	public UIPanel pause;
	public UIPanel endgame;
	public UIPanel gameover;
	public UIPanel about;
	public UIPanel levelchoice;
	public UIPanel success;
	public UIPanel rate;
	public UIPanel interstitialPanel;
	public OfferPanel offerPanel;

	public GoogleAnalyticsV3 googleAnalytics;

	/// <summary>
	/// Set by GoBack before a reload so the next Start tries to show an interstitial.
	/// </summary>
	private static bool showAds;
	public static bool quitOnResume;
	public static GoogleMobileAds.Api.InterstitialAd ad ;
	/// <summary>
	/// Time since startup of the last interstitial; starting at 0, none can show in the first two
	/// minutes.
	/// </summary>
	static float lastPub;
	private static GoogleMobileAds.Api.BannerView banner;

	void Start () {

		// delete screens
		clearScreen();
		
		// cache interstitial and banners
		LoadInterstitial();
		LoadBanner();

		// start (or resume) game
		Time.timeScale = 1f;



		// Logs the numeric state code, e.g. "Screen-Disp-10" for GAME.
		googleAnalytics.LogScreen("Screen-Disp-"+state);

		// change state
		ChangeState(state);

		// Every 23rd game asks for a rating and pauses: with nbGames 22, (22+1) % 23 is 0.
		if(PlayerPrefs.GetInt("AskForRate",1) == 1 && (PlayerPrefs.GetInt("nbGames",0)+1) % 23 == 0 && state == GAME){
			rate.gameObject.SetActive(true);
			Time.timeScale = 0f;
		}
		else{
			CameraFade.StartAlphaFade(Color.white,true,1f);
		}

		PlayServicesTags.ManageConnect();

		if(showAds){
			showAds =false;
			InterstitialIsOk();
		}
	}

	private void OnApplicationFocus(bool hasFocus){

		// The existing comment below describes this branch.
		if(! hasFocus){
			// When focus is lost, while a level runs and yin has passed z 0, a click is sent
			// down the "Right" ingame child with no receiver required.
			if(state == GAME && Singleton<LevelManager>.Instance.levelIsRunning && Singleton<LevelManager>.Instance.yin.transform.position.z > 0f)
				ingame.transform.Find("Right").BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				
		}

		// Regaining focus, typically after an ad, hides the waiting panel and honors a pending
		// quit.
		if(hasFocus){
			ClearInterstitial();

			if(quitOnResume)
				Application.Quit();
		}
	}
	
	void Update () {
	}

	// return to last screen
	void GoBack(){
		if(state == GAME){
			showAds = true;
			// STORY is set by ChooseLevel, so story games return to the level list.
			if(LevelManager.mode == LevelManager.STORY)
				state = LEVELS;
			else
				state = TITLE;
			// The chosen state is stored before the reload, and the next Start opens that screen.
			LoadMainScene();
		}
		else if(state == LEVELS){
			ChangeState(TITLE);
		}
		else if(state == TITLE){
			Application.Quit();
		}
	}

	void LoadMainScene(){
		// timeScale carries over across scene loads, so a paused game is resumed before the fade
		// and reload.
		Time.timeScale = 1f;

		AudioManager.PlaySound(AudioManager.Load);
		// Fades out to white over 0.6 seconds and only then loads the scene.
		CameraFade.StartAlphaFade(Color.white,false,0.6f, 0f,()=>{Application.LoadLevel("proto");});
		iTween.Stop();
	}


	// free awaiting screens
	void clearScreen(){
		ingame.gameObject.SetActive(false);
		title.gameObject.SetActive(false);
		pause.gameObject.SetActive(false);
		endgame.gameObject.SetActive(false);
		gameover.gameObject.SetActive(false);
		about.gameObject.SetActive(false);
		levelchoice.gameObject.SetActive(false);
		rate.gameObject.SetActive(false);
		interstitialPanel.gameObject.SetActive(false);
	}
	// re-launch the game
	void Replay(){
		LoadMainScene();
	}
	// load selected level in story mode
	public void NextLevel(int targetLevel){

		// A level number past the last story level leaves through GoBack instead.
		if(targetLevel <= LevelManager.STORYLEVELS){
			LevelManager.levelNb = targetLevel;
			LoadMainScene();
		}
		else{
			GoBack();
		}
	}
	// display level choice page
	void ChooseLevel(){
		LevelManager.mode = LevelManager.STORY;
		ChangeState(LEVELS);
		AudioManager.PlaySound(AudioManager.Button);
	}
	// start endless mode
	void StartEndless(){
		LevelManager.mode = LevelManager.ENDLESS;
		ChangeState(SceneManager.GAME);
		AudioManager.PlaySound(AudioManager.Button);
	}
	// start challenge mode
	void StartChallenge(){
		LevelManager.mode = LevelManager.CHALLENGE;
		ChangeState(SceneManager.GAME);
		AudioManager.PlaySound(AudioManager.Button);
	}
	// start test mode
	void StartTests(){
		LevelManager.mode = LevelManager.TESTS;
		ChangeState(SceneManager.GAME);
		AudioManager.PlaySound(AudioManager.Button);
	}
	// go to choosen state
	public void ChangeState(int targetState){
		// Any state is stored, but only LEVELS, TITLE and GAME show a panel; others leave every
		// screen hidden.
		state = targetState;
		
		clearScreen();
		
		switch(state){
		case LEVELS:
			levelchoice.gameObject.SetActive(true);
			break;
		case TITLE:
			title.gameObject.SetActive(true);
			break;
		case GAME:
			ingame.gameObject.SetActive(true);
			// Entering GAME also starts the level.
			Singleton<LevelManager>.Instance.StartGame();
			break;
		}
		
	}

	void LoadInterstitial(){
		LoadInterstitial(false);
	}

	void LoadInterstitial(bool force){
		if(PlayerPrefs.GetInt("Feature_NO_ADS", 0) == 0){
			// Only Chartboost is cached here; the AdMob interstitial is loaded through
			// loadAdmobAd.
			Chartboost.cacheInterstitial(CBLocation.GameOver);	
		}
	}

	public void loadAdmobAd ()
	{
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		
		// An already loaded AdMob ad is kept rather than replaced.
		if (ad == null || !ad.IsLoaded()) {
			// Create an interstitial.
			ad = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
			GoogleMobileAds.Api.AdRequest request = createAdRequest ();
			
			ad.LoadAd (request);
		}
	}

	void ClearInterstitial(){
		interstitialPanel.gameObject.SetActive(false);
	}

	public bool InterstitialIsOk(){
		// Needs a ready ad from either network, no-ads off, and more than 120 seconds since the
		// last one. Returns true only when an ad was shown.
		if((ad != null && ad.IsLoaded()) || Chartboost.hasInterstitial(CBLocation.GameOver)){
			if(PlayerPrefs.GetInt("Feature_NO_ADS", 0) == 0 && Time.realtimeSinceStartup - lastPub > 2*60){
				lastPub = Time.realtimeSinceStartup;

				// Chartboost is preferred when both are ready.
				if(Chartboost.hasInterstitial(CBLocation.GameOver)){
					googleAnalytics.LogEvent("ADS", "Chartboost", "display", 0);

					Chartboost.showInterstitial(CBLocation.GameOver);
				}
				else{
					googleAnalytics.LogEvent("ADS", "Admob", "display", 0);


					// In game, a cover panel is shown first and the AdMob ad follows 0.6 seconds
					// later through DispAdDelayed.
					if(state == GAME){
						interstitialPanel.gameObject.SetActive(true);
						StartCoroutine(DispAdDelayed());
					}
					else
						ad.Show();
				}
				
				return true;
			}
		}

		return false;
	}

	System.Collections.IEnumerator DispAdDelayed(){
		yield return new WaitForSeconds(0.6f);

		ad.Show();
	}

	private void LoadBanner(){
		string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";


		if(PlayerPrefs.GetInt("Feature_NO_ADS", 0) == 0){

			// The banner is static, so it is created and requested once and reused across reloads.
			if(banner == null){
				banner = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
				GoogleMobileAds.Api.AdRequest request = createAdRequest();
				banner.LoadAd(request);			
			}
			// Starts hidden; DisplayBanner shows it when needed.
			banner.Hide();
		}
	}

	public void DisplayBanner(bool disp){
		if(banner != null && PlayerPrefs.GetInt("Feature_NO_ADS", 0) == 0){
			if(disp)
				banner.Show();
			else
				banner.Hide();
		}
	}

	// Returns an ad request with custom ad targeting.
	private GoogleMobileAds.Api.AdRequest createAdRequest()
	{
		// Requests from the simulator and the listed device are served test ads.
		return new GoogleMobileAds.Api.AdRequest.Builder()
			.AddTestDevice(GoogleMobileAds.Api.AdRequest.TestDeviceSimulator)
				.AddTestDevice("YOUR_TEST_DEVICE_ID")
				.Build();
	}
}
