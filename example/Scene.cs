// The scene "proto", which Unity would load from its scene file: built here from the game's own
// classes and wired as the scripts expect. It is loaded at start and on every LoadLevel("proto").
using System;
using System.Linq;
using UnityEngine;

public static class Scene {
	/// <summary>
	/// This is the layer index of walls and bars. Runner turns it into the mask 1 &lt;&lt; 8 = 256,
	/// and Physics.Raycast tests each box's layer against that mask, so boxes on other layers are
	/// skipped.
	/// </summary>
	const int Obstacles = 8;
	/// <summary>
	/// Counts the blocks made since the last Build. NewBlock spaces them 5 apart on x, and
	/// resetting the count in Build places them the same way on every reload.
	/// </summary>
	static int placed;
	/// <summary>
	/// Build assigns these before any Tip call, because every ShowTip is handed them. Blocks built
	/// earlier would get null, or on a reload the previous scene's destroyed panel.
	/// </summary>
	static UIPanel tipPanel;
	static UILabel tipLabel;
	static UISprite arrow;

	/// <summary>
	/// Reset clears objects, coroutines, tickers and settings. Registering Build lets a later load
	/// of "proto" rebuild the scene, and the frame gives every active behaviour its Start.
	/// </summary>
	public static void Start() {
		Engine.Reset();
		Engine.scenes["proto"] = Build;
		Engine.LoadScene("proto");
		Engine.Frame();
	}

	/// <summary>
	/// Build runs inside LoadScene, where AddComponent holds back Awake and OnEnable until the
	/// build ends. Every field set below is therefore in place before any script wakes.
	/// </summary>
	static void Build() {
		placed = 0;
		var audio = Make("_AudioManager");
		var audioManager = audio.AddComponent<AudioManager>();
		audioManager.Music = new AudioClip { name = "Music" };
		audioManager.sounds = new[] { "Boom", "Button", "Glass", "Load", "Whoosh" }.Select(n => {
			var source = audio.AddComponent<AudioSource>();
			source.clip = new AudioClip { name = n };
			return source;
		}).ToArray();

		var control = Add<ControlManager>("ControlManager");
		var rig = Make("Rig");
		var levelManager = rig.AddComponent<LevelManager>();
		rig.AddComponent<CamTranslation>().translationSpeed = 5;
		control.camAnimator = Add<Animator>("Camera", rig.transform);
		levelManager.yin = Runner("Yin", rig.transform, 0.25f, false);
		levelManager.yang = Runner("Yang", rig.transform, -0.25f, true);
		// Physics.Simulate only pairs boxes when one of them has a rigidbody. The kinematic body
		// lets this trigger meet static triggers, while the Lapin is never moved or pushed.
		var lapin = Make("Lapin", rig.transform, 0, 3);
		lapin.tag = "Lapin";
		lapin.AddComponent<Rigidbody>().isKinematic = true;
		Box(lapin, 0, 0, 2, 0.2f, true);
		levelManager.light = Add<Light>("Light").gameObject;

		var ui = Make("UI").transform;
		var title = Panel("Title", ui);
		foreach (var type in new[] { "Challenge", "Endless", "Story" })
			Add<UILabel>("Score" + type, title).gameObject.AddComponent<ScoreDisp>().type = type;
		var logo = Add<UILabel>("Logo", title).gameObject.AddComponent<SlideAppear>();
		logo.speed = 0.5f;
		logo.offsetV = 1;
		logo.easeType = iTween.EaseType.easeOutExpo;
		Button("Sound", title).AddComponent<SoundToggle>();
		Button("Achievements", title).AddComponent<UIButtonOpenLeaderboard>().leaderboardId = "achievements";
		Button("Leaderboards", title).AddComponent<UIButtonOpenLeaderboard>().leaderboardId = "leaderboards";
		var share = Button("Share", title).AddComponent<UIButtonShareText>();
		share.intentTitle = "Share with";
		share.subject = "Twin Runners";
		share.text = "progress";
		Button("More", title).AddComponent<UIButtonOpenLink>().URI = "http://twinrunners.example/more";
		// The name must match the key registered in Start; otherwise LoadScene finds no builder
		// and throws.
		Button("Reload", title).AddComponent<UIButtonLoadLevel>().LevelName = "proto";
		var toggle = Button("RatePrompt", title).AddComponent<UIButtonTogglePref>();
		toggle.targetedPref = "AskForRate";
		toggle.labelOn = "Rate prompt: ON";
		toggle.labelOff = "Rate prompt: OFF";
		var input = Add<UIInput>("RedeemInput", title);
		Button("Redeem", title).AddComponent<BatchRedeemInput>().input = input;

		var pause = Panel("Pause", ui);
		var ingame = Panel("InGame", ui);
		// Right shows the pause panel and Resume hides it. SetActiveTarget sets pauseGame on every
		// button it wires.
		SetActiveTarget(Button("Right", ingame), pause, true);
		Button("Jump", ingame).AddComponent<JumpButton>();
		Button("Slide", ingame).AddComponent<SlideButton>();
		var countDown = Add<CountDown>("CountDown", ui);
		Add<UILabel>("Count", countDown.transform);
		// The count-down is hidden while the build runs, so neither it nor its Count label wakes
		// until something activates it.
		countDown.gameObject.SetActive(false);
		var resume = Button("Resume", pause);
		SetActiveTarget(resume, pause, false);
		resume.AddComponent<CountDownInstantiate>().countDown = countDown;

		var endgame = Panel("EndGame", ui);
		levelManager.score = Add<UILabel>("Score", endgame);
		var levelChoice = Panel("LevelChoice", ui);
		var episodes = Add<ManageEpisodes>("Episodes", levelChoice);
		episodes.episodes = new[] { 1, 2 }.Select(id => Episode(id, episodes.transform)).ToArray();
		Make("LastLevel", levelChoice.transform).AddComponent<UIPanel>().gameObject.AddComponent<LastLevelLabel>();
		var success = Panel("Success", ui);
		Add<UILabel>("LevelSuccess", success).gameObject.AddComponent<LevelSucess>();
		var rate = Panel("Rate", ui);
		var rateNow = Button("RateNow", rate);
		rateNow.AddComponent<UIButtonOpenLink>().URI = "market://details?id=example.twinrunners";
		var never = rateNow.AddComponent<UIButtonSetPref>();
		never.name = "AskForRate";
		never.value = 0;
		// Both rate buttons hide the rate panel. RateNow also carries the pref name AskForRate
		// with value 0, the same name the title toggle uses.
		SetActiveTarget(rateNow, rate, false);
		SetActiveTarget(Button("RateLater", rate), rate, false);

		tipPanel = Panel("Tips", ui);
		tipPanel.alpha = 0;
		tipLabel = Add<UILabel>("TipLabel", tipPanel);
		arrow = Add<UISprite>("Arrow", tipPanel);
		// Offer, Tips, the count-down's parent UI and the Batch objects are not in the list hidden
		// at the end, so they stay active and wake with the scene.
		var offer = Panel("Offer", ui).gameObject.AddComponent<OfferPanel>();
		offer.showOneTime = true;
		offer.title = Add<UILabel>("OfferTitle", offer.transform);
		offer.body = Add<UILabel>("OfferBody", offer.transform);
		offer.button = Add<UILabel>("OfferButton", offer.transform);
		offer.titlePanel = Panel("OfferTitlePanel", offer.transform);

		// Starter is the first block, so NewBlock puts it at x 5. It is then moved to (0, 0, -5),
		// and its ground of length 15 spans z -5 to 10.
		levelManager.starter = NewBlock("Starter", Block.Difficulty.Starter, 15, b => Tip(b, 5, "Space jumps, RightControl slides"));
		levelManager.starter.transform.localPosition = new Vector3(0, 0, -5);
		levelManager.challengeRun = new[] {
			NewBlock("Challenge1", Block.Difficulty.Easy, 10, b => Wall(b, 5)),
			NewBlock("Challenge2", Block.Difficulty.Medium, 10, b => Bar(b, 5)),
			NewBlock("Challenge3", Block.Difficulty.Easy, 10, b => {}),
		};
		levelManager.endlessBlocks = new[] {
			NewBlock("Easy1", Block.Difficulty.Easy, 10, b => { Tip(b, 1, "Hold Space to jump"); Wall(b, 5); }),
			NewBlock("Easy2", Block.Difficulty.Easy, 10, b => { Tile(b, 3); Wall(b, 7); }),
			NewBlock("Medium", Block.Difficulty.Medium, 10, b => { Tip(b, 1, "Hold RightControl to slide").spriteLinked = arrow; Bar(b, 5); }),
			NewBlock("Hard", Block.Difficulty.Hard, 10, b => { Speed(b, 1); Wall(b, 6); }),
			NewBlock("VeryHard", Block.Difficulty.VeryHard, 10, b => { Wall(b, 3); Bar(b, 7); }),
			NewBlock("Reverse", Block.Difficulty.Reverse, 10, b => Reverse(b, 5)),
		};
		levelManager.tests = new[] {
			NewBlock("Test1", Block.Difficulty.Easy, 10, b => { Tile(b, 2); Speed(b, 5); }),
			NewBlock("Test2", Block.Difficulty.Reverse, 10, b => Reverse(b, 5)),
			NewBlock("Test3", Block.Difficulty.Easy, 10, b => { Wall(b, 3); Bar(b, 7); }),
		};
		// All twenty levels share the same Block objects, not copies: Lvl1 runs open then end, and
		// every other level runs wall then end.
		var levels = Make("Levels").transform;
		Block open = NewBlock("Story1", Block.Difficulty.Easy, 10, b => {});
		Block wall = NewBlock("Story2", Block.Difficulty.Easy, 10, b => Wall(b, 5));
		Block end = NewBlock("StoryEnd", Block.Difficulty.Easy, 10, b => Tip(b, 8, "").isEnding = true);
		for (int n = 1; n <= 20; n++)
			Add<Level>("Lvl" + n, levels).levels = n == 1 ? new[] { open, end } : new[] { wall, end };
		// With no block as parent, this tip is a root object named BestScore at the origin,
		// outside every level.
		Tip(null, 0, "Best score!", "BestScore").isBestTip = true;

		var batch = Add<BatchManager>("BatchManager");
		batch.BatchPlugin = Add<Batch.BatchPlugin>("BatchPlugin", batch);

		var scenes = Add<SceneManager>("SceneManager");
		scenes.googleAnalytics = scenes.gameObject.AddComponent<GoogleAnalyticsV3>();
		scenes.title = title;
		scenes.ingame = levelManager.playPanel = ingame;
		scenes.pause = pause;
		scenes.endgame = levelManager.endPanel = endgame;
		scenes.gameover = Panel("GameOver", ui);
		scenes.about = Panel("About", ui);
		scenes.levelchoice = levelChoice;
		scenes.success = levelManager.successPanel = success;
		scenes.rate = rate;
		scenes.interstitialPanel = Panel("Interstitial", ui);
		scenes.offerPanel = offer;
		// The screens wait hidden until SceneManager shows one; their scripts start when they show.
		foreach (var panel in new[] { title, ingame, pause, endgame, scenes.gameover, scenes.about, levelChoice, success, rate, scenes.interstitialPanel })
			panel.gameObject.SetActive(false);
	}

	static GameObject Make(string name, Transform parent = null, float y = 0, float z = 0) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(0, y, z);
		return g;
	}

	static T Add<T>(string name, Component parent = null) where T : Component {
		return Make(name, parent == null ? null : parent.transform).AddComponent<T>();
	}

	static UIPanel Panel(string name, Component parent) {
		return Add<UIPanel>(name, parent);
	}

	/// <summary>
	/// Returns the object rather than the UIButton so callers can add behaviours. A label and a
	/// sprite named after the button hang beneath it.
	/// </summary>
	static GameObject Button(string name, Component parent) {
		var button = Add<UIButton>(name, parent).gameObject;
		Add<UILabel>(name + "Label", button.transform);
		Add<UISprite>(name + "Sprite", button.transform);
		return button;
	}

	static void SetActiveTarget(GameObject button, UIPanel panel, bool value) {
		var setActive = button.AddComponent<UIButtonSetActiveTarget>();
		setActive.target = panel.gameObject;
		setActive.value = value;
		setActive.pauseGame = true;
	}

	static Episode Episode(int id, Transform parent) {
		var episode = Make("Episode" + id, parent).AddComponent<UIPanel>().gameObject.AddComponent<Episode>();
		episode.id = id;
		// Id 1 gets a Next button with +1, and any other id gets a Previous button with -1; for
		// example, id 2 gives Previous and -1.
		Button(id == 1 ? "Next" : "Previous", episode).AddComponent<SwitchEpisode>().decalage = id == 1 ? 1 : -1;
		return episode;
	}

	/// <summary>
	/// Boxes are always 1 wide on x. Center and size are local, and Bounds scales them by
	/// lossyScale. A ground of length 10 spans z 0 to 10 and y -0.1 to 0.1.
	/// </summary>
	static BoxCollider Box(GameObject g, float y, float z, float height, float depth, bool trigger) {
		var box = g.AddComponent<BoxCollider>();
		box.center = new Vector3(0, y, z);
		box.size = new Vector3(1, height, depth);
		box.isTrigger = trigger;
		return box;
	}

	static Ninja Runner(string name, Transform rig, float y, bool bottom) {
		// Runners sit 2 before the rig on z. The scale turns the default unit box into 0.1 by 0.3
		// by 0.1.
		var g = Make(name, rig, y, -2);
		g.tag = "Player";
		g.transform.localScale = new Vector3(0.1f, 0.3f, 0.1f);
		// The body is not kinematic, so Physics moves it by its velocity and pushes it out of
		// solid boxes.
		g.AddComponent<Rigidbody>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<NinjaCubeAnim>();
		var ninja = g.AddComponent<Ninja>();
		ninja.isAtBottom = bottom;
		ninja.Obstacles = 1 << Obstacles;
		// The cubes are a root object, not a child of the runner, and hold four MiniCube bodies.
		// Being hidden during the build, they don't wake until shown.
		ninja.miniCubes = Add<NinjaMiniCubes>(name + "Cubes");
		for (int i = 0; i < 4; i++) Add<Rigidbody>("MiniCube", ninja.miniCubes);
		ninja.miniCubes.gameObject.SetActive(false);
		return ninja;
	}

	// Ground from Begin to End; every block waits aside until LevelManager places it.
	static Block NewBlock(string name, Block.Difficulty difficulty, float length, Action<Transform> parts) {
		var g = Make(name);
		// The pre-increment puts the first block at x 5 and the second at x 10. Boxes are 1 wide,
		// so waiting blocks never overlap.
		g.transform.localPosition = new Vector3(5 * ++placed, 0, 0);
		var ground = Make("Ground", g.transform);
		ground.tag = "Ground";
		Box(ground, 0, length / 2, 0.2f, length, false);
		Make("Begin", ground.transform);
		Make("End", ground.transform, 0, length);
		parts(g.transform);
		var block = g.AddComponent<Block>();
		block.difficulty = difficulty;
		return block;
	}

	/// <summary>
	/// The wall sits on the obstacle layer, so raycasts with the 256 mask see it. Its box spans y
	/// 0.1 to 0.35 and stands on the ground's top at 0.1.
	/// </summary>
	static void Wall(Transform block, float z) {
		var wall = Make("Wall", block, 0, z);
		wall.layer = Obstacles;
		Box(wall, 0.225f, 0, 0.25f, 0.2f, false);
	}

	// Low enough to pass only by sliding under it.
	static void Bar(Transform block, float z) {
		// The bar spans y 0.22 to 0.60, which leaves a 0.12 gap over the ground, less than a
		// runner's height of 0.3.
		var bar = Make("Bar", block, 0, z);
		bar.layer = Obstacles;
		Box(bar, 0.41f, 0, 0.38f, 0.6f, false);
	}

	// A platform above the lane, set moving when the Lapin reaches its trigger.
	static void Tile(Transform block, float z) {
		// The tile's translation is 0.5 up at speed 1 with no delay. Its body is kinematic, so
		// Physics pushes an overlapping runner off it and never moves the tile itself.
		var tile = Make("MovingTile", block, 0, z).AddComponent<MovingTile>();
		tile.translation = new Vector3(0, 0.5f, 0);
		tile.speed = 1;
		tile.delay = 0;
		var body = Make("Tile", tile.transform, 0.65f);
		body.tag = "Ground";
		body.AddComponent<Rigidbody>().isKinematic = true;
		body.AddComponent<AudioSource>();
		Box(body, 0, 0, 0.1f, 1, false);
		var trigger = Make("Trigger", tile.transform);
		// The trigger has no body of its own, so it only gets messages when a box with a
		// rigidbody, such as the Lapin's, overlaps it.
		Box(trigger, 0, 0, 2, 0.5f, true);
		trigger.AddComponent<MovingTileTrigger>();
	}

	static void Speed(Transform block, float z) {
		var zone = Make("SpeedZone", block, 0, z);
		// The zone spans z 0 to 2 from its origin, and the glass pane lies across its middle at 1.
		// Both boxes are triggers.
		Box(zone, 0, 1, 2, 2, true);
		zone.AddComponent<ChangeSpeed>().deltaTimeScale = 0.5f;
		var glass = Make("Glass", zone.transform, 0, 1);
		Box(glass, 0, 0, 2, 0.1f, true);
		glass.AddComponent<BoomGlass>();
	}

	static void Reverse(Transform block, float z) {
		var zone = Make("ReverseZone", block, 0, z);
		zone.tag = "Reverse";
		Box(zone, 0, 0, 2, 0.6f, true);
	}

	/// <summary>
	/// A null block gives a root object. The method returns the ShowTip so callers can set flags
	/// such as spriteLinked, isEnding or isBestTip.
	/// </summary>
	static ShowTip Tip(Transform block, float z, string text, string name = "Tip") {
		var g = Make(name, block, 0, z);
		Box(g, 0, 0, 2, 0.5f, true);
		var tip = g.AddComponent<ShowTip>();
		tip.panel = tipPanel;
		tip.tipLbl = tipLabel;
		tip.text = text;
		return tip;
	}
}
