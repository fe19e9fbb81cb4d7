/*
 * The host's scenes: what the Unity editor would hold. Each scene is built from the game's own
 * components with the fields that an editor would set, and registered in build order: "Menu"
 * (index 0), one stage layout for each stage in SceneInfos, and "Thanks".
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Registers the host's scenes with the engine and builds each one from the game's components,
/// setting the fields an editor would set. Register fixes the build indices in order: Menu is 0,
/// each SceneInfos entry follows with the shared Stage builder, and Thanks comes last. A builder
/// runs when the engine loads its level, inside Engine.Build. Awake and OnEnable of the new
/// components therefore wait until the whole builder returns, so every field assignment made here
/// is already in place when they run. Objects made through Prefab are held outside the scene, so
/// they get no messages and Find skips them.
/// </summary>
public static class Scenes
{
	public const int IgnoreRaycast = 2;

	public static void Register()
	{
		Engine.AddScene("Menu", Menu);
		// Every stage shares the Stage builder, which tells stages apart by the loaded level's
		// name, so each sceneName must be unique for Stage to find its own index.
		foreach (ScenesObject.SceneInfo info in Resources.Load<ScenesObject>("SceneInfos").sceneInfos)
			Engine.AddScene(info.sceneName, Stage);
		Engine.AddScene("Thanks", Thanks);
	}

	// ---- helpers ----
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		// Because SetParent keeps local values (worldPositionStays false), x and y are local to
		// the parent; z is always 0.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}
	public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component =>
		Obj(name, parent, x, y).AddComponent<T>();
	/// <summary>
	/// The object leaves the scene's list at once, and components added to it later are never
	/// awakened, because Awaken skips prefab objects.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Engine.MakePrefab(go);
		return go;
	}
	static Text Label(string name, Transform parent) => Add<Text>(name, parent);
	static GameObject Inactive(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}
	/// <summary>
	/// The effect prefab carries a SpriteRenderer and an AutoDestroy whose lifeTime is given in
	/// seconds, for example 1.5 for Text10Sec.
	/// </summary>
	static GameObject Effect(string name, float lifeTime)
	{
		GameObject go = Prefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<AutoDestroy>().lifeTime = lifeTime;
		return go;
	}
	/// <summary>
	/// Each clip is silent and only has a length: samples = 44100 × seconds, so a 0.5-second SE
	/// clip has 22050 samples and a 60-second BGM clip 2646000. The names run prefix0, prefix1 and
	/// so on.
	/// </summary>
	static AudioClip[] Clips(string prefix, int count, float seconds)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = AudioClip.Create(prefix + i, (int)(44100 * seconds), 1, 44100, false);
		return clips;
	}

	// ---- parts that several scenes hold ----
	static void Sound()
	{
		SoundManager sound = Add<SoundManager>("SoundManager");
		AudioMixer mixer = new AudioMixer { name = "Mixer" };
		sound.mixer = mixer;
		sound.BGMMixer = new AudioMixerGroup(mixer, "BGM");
		sound.SEMixer = new AudioMixerGroup(mixer, "SE");
		sound.normalSS = new AudioMixerSnapshot(mixer, "normal");
		sound.muteSS = new AudioMixerSnapshot(mixer, "mute");
		sound.resultSS = new AudioMixerSnapshot(mixer, "result");
		sound.speedSS = new AudioMixerSnapshot(mixer, "speed");
		// Each array has exactly one slot for every enum value before NUM_OF_ENUM.
		sound.BGM = Clips("bgm", (int)BGM.NUM_OF_ENUM, 60f);
		sound.SE = Clips("se", (int)SE.NUM_OF_ENUM, 0.5f);
		sound.Voice = Clips("voice", 2, 1f);
	}

	static FaderCanvas Fader()
	{
		FaderCanvas fader = Add<FaderCanvas>("FaderCanvas");
		GameObject panel = Obj("FaderPanel", fader.transform);
		// The animator and the SceneJumper share the FaderPanel object because the event below is
		// sent as a message to the animator's own object. Every MonoBehaviour there receives it,
		// but only while the panel is active.
		fader.faderPanelAnimator = panel.AddComponent<Animator>();
		fader.sceneJumper = panel.AddComponent<SceneJumper>();
		// The "Out" animation ends with an event that calls jumpNextScene.
		Engine.AddAnimationEvent(fader.faderPanelAnimator, "Out", "jumpNextScene", 0.5f);
		fader.saveDeleteText = Inactive("SaveDeleteText", fader.transform);
		fader.saveDeleteText.AddComponent<Text>().text = "Save data deleted. Touch to restart.";
		return fader;
	}

	static Camera MainCamera(Transform parent)
	{
		Camera cam = Add<Camera>("Main Camera", parent);
		// Camera.main only returns a camera with the MainCamera tag. z = -10 sets the camera 10
		// units back from the z = 0 plane that the other objects are built on.
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0f, 0f, -10f);
		cam.backgroundColor = Color.black;
		return cam;
	}

	// ---- Menu ----
	static void Menu()
	{
		Sound();
		Add<AdMobCtrl>("AdMobCtrl");
		MainCamera(null);
		FaderCanvas fader = Fader();
		Add<SaveSetUpper>("SaveSetUpper");
		Add<GoogleAnalyticsCtrl>("GoogleAnalyticsCtrl");
		escReturn esc = Add<escReturn>("EscReturn");
		// The menu's escReturn runs in QUIT mode, while the stage's copy runs in INGAME mode with
		// a RetryButton attached.
		esc.returnMode = escReturn.RETURN_MODE.QUIT;
		esc.fader = fader;

		GameObject stageTitle = Obj("StageTitle");
		ManuMaster menu = Add<ManuMaster>("ManuMaster");
		// StagePanel needs a RectTransform from the start, so it is made with the GameObject
		// constructor rather than Obj. It gets a 600×900 size and is handed to ManuMaster as
		// stagePanelParentTrans.
		GameObject panel = new GameObject("StagePanel", typeof(RectTransform));
		panel.AddComponent<RawImage>();
		((RectTransform)panel.transform).sizeDelta = new Vector2(600f, 900f);
		menu.stagePanelParentTrans = panel.transform;
		menu.scenesInfoSO = Resources.Load<ScenesObject>("SceneInfos");
		// The stage button panel is a prefab, so ManuMaster receives a template that sits outside
		// the scene.
		menu.stageButtonPanelPrefab = StageButtonPrefab();
		menu.stageObjs = new[] { panel, stageTitle };

		// CapturePreview sits 300 units above StageTitle. ColliderTest shares StageTitle as its
		// parent and gets the preview as its cap.
		CapturePreview preview = Add<CapturePreview>("CapturePreview", stageTitle.transform, 0f, 300f);
		preview.gameObject.AddComponent<Image>();
		preview.defaultSprite = new Sprite { name = "default", rect = new Rect(0f, 0f, 256f, 256f) };
		preview.LoadingIconObj = Obj("LoadingIcon", preview.transform);
		ColliderTest pointer = Add<ColliderTest>("ColliderTest", stageTitle.transform);
		pointer.lineRenderer = pointer.gameObject.AddComponent<LineRenderer>();
		pointer.cap = preview;
		pointer.pointSprite = Obj("PointSprite", pointer.transform);

		GameObject options = Obj("OptionPanel");
		menu.optionObjs = new[] { options };
		OptionMaster option = options.AddComponent<OptionMaster>();
		option.bgmSlider = Add<Slider>("BgmSlider", options.transform);
		option.seSlider = Add<Slider>("SeSlider", options.transform);
		option.qualitySlider = Add<Slider>("QualitySlider", options.transform);
		option.qualitySlider.maxValue = 2f;
		option.deathText = Label("DeathText", options.transform);
		option.saveNumText = Label("SaveNumText", options.transform);
		option.savePanel2 = Add<Animator>("SavePanel2", options.transform);
		option.savePanel3 = Add<Animator>("SavePanel3", options.transform);
		// There are three play-style checkers, matching the three Style objects a stage builds,
		// plus two for left-right reversal, two for quickness and three for language.
		option.playStyleChecker = Checkers("StyleChecker", 3, options.transform);
		option.lrReversalChecker = Checkers("LrChecker", 2, options.transform);
		option.quicknessChecker = Checkers("QuickChecker", 2, options.transform);
		option.languageChecker = Checkers("LanguageChecker", 3, options.transform);

		SimpleModel model = Add<SimpleModel>("SimpleModel", null, 3f, -3f);
		// Each model TextAsset holds zero bytes; only its name tells them apart.
		model.mocFile = new TextAsset(new byte[0]) { name = "model.moc" };
		model.textureFiles = new[] { new Texture2D(1, 1) };
		model.physicsFile = new TextAsset(new byte[0]) { name = "model.physics" };
		model.emoFile = new TextAsset(new byte[0]) { name = "idle.mtn" };
		Add<AllStageCapture>("AllStageCapture");
	}

	static GameObject[] Checkers(string name, int count, Transform parent)
	{
		GameObject[] list = new GameObject[count];
		// Names are the prefix plus the index, e.g. LrChecker0 and LrChecker1 for a count of 2.
		for (int i = 0; i < count; i++) list[i] = Obj(name + i, parent);
		return list;
	}

	static GameObject StageButtonPrefab()
	{
		GameObject panel = Prefab("StageButtonPanel");
		// The button needs its own RectTransform, so it is made by the constructor and parented by
		// hand with SetParent(…, false). Its three labels are children of the button.
		GameObject buttonObj = new GameObject("StageButton", typeof(RectTransform));
		buttonObj.transform.SetParent(panel.transform, false);
		StageButton button = buttonObj.AddComponent<StageButton>();
		buttonObj.AddComponent<Animator>();
		buttonObj.AddComponent<Collider>();
		button.stageTextObj = Label("StageText", buttonObj.transform);
		button.timeTextObj = Label("TimeText", buttonObj.transform);
		button.rankTxtObj = Label("RankText", buttonObj.transform);
		return panel;
	}

	// ---- a stage ----
	static void Stage()
	{
		Sound();
		FaderCanvas fader = Fader();
		// The engine sets loadedLevelName before it runs a scene's builder, so this is the name of
		// the stage being built.
		string name = Application.loadedLevelName;
		ScenesObject.SceneInfo[] infos = Resources.Load<ScenesObject>("SceneInfos").sceneInfos;
		int index = Array.FindIndex(infos, s => s.sceneName == name);
		// nextLevel is the following SceneInfos entry, or Thanks after the last one. With stages
		// A, B, C, building B gives index 1 and next C; building C gives index 2, 2 + 1 < 3 fails,
		// and next is Thanks.
		Add<GameParamSetter>("GameParamSetter").nextLevel = index + 1 < infos.Length ? infos[index + 1].sceneName : "Thanks";
		Add<GoogleAnalyticsCtrl>("GoogleAnalyticsCtrl").screenType = GoogleAnalyticsCtrl.SCREEN.STAGE;
		Timer timer = Add<Timer>("Timer");
		Obj("Respawn").tag = "Respawn";

		// The camera rig: spring follow, shake, effects and the wide-view frame.
		TraceCamera trace = Add<TraceCamera>("TraceCamera");
		// The camera is a child of TraceCamera at local z -10, so it moves with the follower.
		// Shake, motion blur (off at start) and vignette go on the camera object and are handed to
		// the Player.
		Camera cam = MainCamera(trace.transform);
		ezPhysics shake = cam.gameObject.AddComponent<ezPhysics>();
		MotionBlur blur = cam.gameObject.AddComponent<MotionBlur>();
		blur.enabled = false;
		VignetteAndChromaticAberration vignette = cam.gameObject.AddComponent<VignetteAndChromaticAberration>();
		cam.gameObject.AddComponent<cameraSizeAdjaster>();
		// BackFrame sits 6 units up and is stretched to twice its height.
		GameObject backFrame = Obj("BackFrame", null, 0f, 6f);
		backFrame.transform.localScale = new Vector3(1f, 2f, 1f);
		Add<bgScroller>("Background").gameObject.AddComponent<SpriteRenderer>();

		// The Player is built after the camera rig because it takes the shake, blur and vignette
		// components; the HUD below reads its Rigidbody2D.
		Player player = Player(timer, shake, blur, vignette);
		trace.targetTrans = player.transform;
		Add<Rader>("Rader").gameObject.AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.8f);

		// The HUD, with the GUI boost buttons and the in-game menu.
		GameObject canvas = Obj("PlayerCanvas");
		Label("StageName", canvas.transform).gameObject.AddComponent<StageNameSetter>().uiText = StageNameSetter.UI_TEXT.STAGE;
		UITextSetter hud = Add<UITextSetter>("HUD", canvas.transform);
		hud.player2Dbody = player.GetComponent<Rigidbody2D>();
		hud.coinText = Label("CoinText", hud.transform);
		hud.timeText = Label("TimeText", hud.transform);
		hud.speedText = Label("SpeedText", hud.transform);
		hud.stageText = Label("StageNumText", hud.transform);
		ControlButtons controls = Add<ControlButtons>("ControlButtons", canvas.transform);
		// Each of the three play styles gets its own pair of boost holders, left at (-200, -500)
		// and right at (200, -500), and one boost icon setter.
		controls.playStyles = new GameObject[3];
		BoolHolder[] left = new BoolHolder[3], right = new BoolHolder[3];
		LRBoostSpriteSetter[] setters = new LRBoostSpriteSetter[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject style = controls.playStyles[i] = Obj("Style" + i, controls.transform);
			left[i] = Add<BoolHolder>("ButtonL" + i, style.transform, -200f, -500f);
			right[i] = Add<BoolHolder>("ButtonR" + i, style.transform, 200f, -500f);
			GameObject icon = new GameObject("BoostIcon" + i, typeof(RectTransform));
			icon.transform.SetParent(style.transform, false);
			setters[i] = icon.AddComponent<LRBoostSpriteSetter>();
		}
		// Each guiButtons array holds one holder per play style. The first rocket takes the
		// right-hand holders as its normal input and the left-hand ones as its reversed input, and
		// the second the opposite, crossing sides just as the arrow keys set in Player do.
		Rocket[] rockets = player.GetComponentsInChildren<Rocket>();
		rockets[0].guiButtons = right; rockets[0].guiButtonsRL = left;
		rockets[1].guiButtons = left; rockets[1].guiButtonsRL = right;

		GameObject menuRoot = Obj("IngameMenu");
		IngameMenuChanger changer = menuRoot.AddComponent<IngameMenuChanger>();
		changer.playerCanvas = canvas;
		changer.isSetTimeScale = true;
		changer.playerScript = player;
		changer.controlButtonsScript = controls;
		changer.lRBoostSpriteSetterScripts = setters;
		changer.inGameMenuMaster = Inactive("InGameMenuMaster", menuRoot.transform);
		RetryButton menuButtons = menuRoot.AddComponent<RetryButton>();
		escReturn esc = menuRoot.AddComponent<escReturn>();
		esc.returnMode = escReturn.RETURN_MODE.INGAME;
		esc.fader = fader;
		esc.retryButton = menuButtons;

		// Goal (y 12) and Coin (y 6) get trigger circles, the Spike at (2.5, 3) gets a solid one,
		// and Finish is the tag on the goal.
		Goal goal = Add<Goal>("Goal", null, 0f, 12f);
		goal.tag = "Finish";
		Circle(goal.gameObject, 1f, true);
		goal.finishEffect = Effect("FinishEffect", 1f);
		goal.finishUI = FinishUI();

		Circle(Add<Coin>("Coin", null, 0f, 6f).gameObject, 0.5f, true);
		Circle(Add<Spike>("Spike", null, 2.5f, 3f).gameObject, 0.5f, false);
	}

	public static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
	{
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static Player Player(Timer timer, ezPhysics shake, MotionBlur blur, VignetteAndChromaticAberration vignette)
	{
		GameObject go = Obj("Player");
		go.tag = "Player";
		go.layer = IgnoreRaycast;
		Player player = go.AddComponent<Player>();
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0.5f;
		body.drag = 0.2f;
		Circle(go, 0.5f, false);
		player.timerComp = timer;
		player.cameraShakePhsics = shake;
		player.motionBlurScript = blur;
		player.vignetteScript = vignette;

		// Side 0 is RocketL at x -0.5, bound to RightArrow, and side 1 is RocketR at x +0.5, bound
		// to LeftArrow; inputKeyRL swaps the two keys. Both use boostPower 8, each has its own SE,
		// and each has a Flame sprite half a unit below it.
		for (int side = 0; side < 2; side++)
		{
			Rocket rocket = Add<Rocket>(side == 0 ? "RocketL" : "RocketR", go.transform, side == 0 ? -0.5f : 0.5f, 0f);
			rocket.inputKey = side == 0 ? KeyCode.RightArrow : KeyCode.LeftArrow;
			rocket.inputKeyRL = side == 0 ? KeyCode.LeftArrow : KeyCode.RightArrow;
			rocket.boostPower = 8f;
			rocket.se = side == 0 ? SE.PlayerBoost1 : SE.PlayerBoost2;
			rocket.boostParticle = rocket.gameObject.AddComponent<ParticleSystem>();
			Add<BoostSprite>("Flame", rocket.transform, 0f, -0.5f).gameObject.AddComponent<SpriteRenderer>();
		}

		// SpeedForce starts inactive as a child of the player, on the same layer, with a trigger
		// of radius 0.65, just beyond the player's own 0.5 circle.
		GameObject force = Inactive("SpeedForce", go.transform);
		force.tag = "SpeedForce";
		force.layer = IgnoreRaycast;
		Circle(force, 0.65f, true);
		force.AddComponent<SpeedForce>();
		player.SpdForceObject = force;
		player.forceSpd = 12f;
		player.SpdForceTrail = Effect("SpeedTrail", 5f);
		player.EffectFirePrefab = Prefab("EffectFire");
		player.EffectFirePrefab.AddComponent<SpriteRenderer>();
		player.EffectFirePrefab.AddComponent<EffectFire>();
		player.effectSpeedParticle = Add<ParticleSystem>("SpeedParticle", go.transform);
		player.effectSpeedParticle.enableEmission = false;

		// The fragments prefab gets lifeTime 3 and each of its four pieces lifeTime 2. Positions
		// come from i % 2 - 0.5 and integer i / 2 - 0.5, so pieces 0 to 3 land at (-0.5, -0.5),
		// (0.5, -0.5), (-0.5, 0.5) and (0.5, 0.5).
		GameObject fragments = Prefab("RocketFragments");
		fragments.AddComponent<AutoDestroy>().lifeTime = 3f;
		for (int i = 0; i < 4; i++)
		{
			GameObject frag = Obj("Fragment" + i, fragments.transform, i % 2 - 0.5f, i / 2 - 0.5f);
			frag.AddComponent<Rigidbody2D>().gravityScale = 0.5f;
			frag.AddComponent<AutoDestroy>().lifeTime = 2f;
		}
		player.DeadEffectPrefab = fragments;
		player.Text10SecPrefab = Effect("Text10Sec", 1.5f);
		player.effectFireLinePrefab = Prefab("EffectFireLine");
		player.effectFireLinePrefab.AddComponent<ParticleSystem>();
		player.clushEffectPrefab = Effect("ClushEffect", 1f);
		return player;
	}

	static GameObject FinishUI()
	{
		GameObject ui = Prefab("FinishUI");
		// Every result label is a StageNameSetter that picks its content by uiText; the rank label
		// also gets four colours.
		Label("StageName", ui.transform).gameObject.AddComponent<StageNameSetter>().uiText = StageNameSetter.UI_TEXT.STAGE;
		Label("Time", ui.transform).gameObject.AddComponent<StageNameSetter>().uiText = StageNameSetter.UI_TEXT.TIME;
		StageNameSetter rank = Label("Rank", ui.transform).gameObject.AddComponent<StageNameSetter>();
		rank.uiText = StageNameSetter.UI_TEXT.RANK;
		rank.rankColors = new[] { new Color(0.15f, 1f, 0.15f), new Color(1f, 0f, 0f), new Color(1f, 0.07f, 0.4f), new Color(0f, 1f, 1f) };
		Label("BestTime", ui.transform).gameObject.AddComponent<StageNameSetter>().uiText = StageNameSetter.UI_TEXT.BEST_TIME;
		// The five buttons all carry RetryButton and differ only by object name, while TweetButton
		// carries Tweet.
		foreach (string button in new[] { "NextButton", "RetryButton", "PreviousButton", "MenuButton", "ViewButton" })
			Add<RetryButton>(button, ui.transform);
		Add<Tweet>("TweetButton", ui.transform);
		ui.AddComponent<SetResultSnapShot>();
		return ui;
	}

	// ---- Thanks ----
	static void Thanks()
	{
		Sound();
		MainCamera(null);
		Fader();
		TotalResult total = Add<TotalResult>("TotalResult");
		// Show makes one child of TotalResult with a Text and an Animator, returns the animator
		// and hands the object back through out. Each of the four calls thus fills an object field
		// and its animator field at once.
		Animator Show(string name, out GameObject go)
		{
			go = Obj(name, total.transform);
			go.AddComponent<Text>();
			return go.AddComponent<Animator>();
		}
		total.mClearAnim = Show("Clear", out total.mClear);
		total.mRocketNoAnim = Show("RocketNo", out total.mRocketNo);
		total.mTimeAnim = Show("TotalTime", out total.mTime);
		total.mRankAnim = Show("TotalRank", out total.mRank);
		Add<RetryButton>("MenuButton");
		Add<GoogleAnalyticsCtrl>("GoogleAnalyticsCtrl");
	}
}
