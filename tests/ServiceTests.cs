/*
 * Exercises the code that reaches outside services: result buttons and the interstitial ad, tweet
 * sharing, analytics screen and clear events, and the Live2D model on the menu. Those calls print
 * lines starting with "Analytics: " or "Share: ", which the base class captures in log, so the
 * tests filter those lines. Seed fixes Unity's random state, so each test decides whether Retry
 * shows the ad. Private fields are read through reflection to build the expected values.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using live2d;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>
	/// Tries seeds 1, 2, 3 and on until the first Random.Range(0, 4) draw is 0 exactly when showAd
	/// is true. Reseeding with that seed makes the next such draw repeat it.
	/// </summary>
	static void Seed(bool showAd)
	{
		int seed = 0;
		do Random.InitState(++seed); while (Random.Range(0, 4) == 0 != showAd);
		Random.InitState(seed);
	}

	[Fact]
	public void ResultButtonsLeadToTheirScenesAndRetryWaitsForTheAd()
	{
		StartAt("Menu");
		Click("StageButton", "JumpNextScene");
		Engine.Run(0.6f);
		Assert.Equal("1", Application.loadedLevelName);
		// Exactly one AdMobCtrl exists here, and later checks confirm it is the same object after
		// several scene loads.
		AdMobCtrl ads = Assert.Single(Object.FindObjectsOfType<AdMobCtrl>());

		Timer before = The<Timer>();
		Seed(true);
		// With the ad seed, Retry shows the interstitial. After 2 s it has closed and a notice is
		// shown, and the old Timer survives until Space is pressed and released.
		Result("RetryButton").Retry();
		Assert.True(ads.isShowInterstitial);
		Engine.Run(2f);
		Assert.False(ads.isShowInterstitial);
		Assert.True(Active("SaveDeleteText"));
		Assert.True(before != null, "the fade waits for a key after the ad");
		Engine.Press(KeyCode.Space);
		Engine.Step();
		Engine.Release(KeyCode.Space);
		Engine.Step();
		Assert.True(before == null);
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Same(ads, AdMobCtrl.GetInstans());

		// With the other seed no ad shows, and the retry completes after the 0.6 s fade.
		Seed(false);
		Result("RetryButton").Retry();
		Assert.False(ads.isShowInterstitial);
		Engine.Run(0.6f);
		Assert.Equal("1", Application.loadedLevelName);

		Result("NextButton").Next();
		Engine.Run(0.6f);
		Assert.Equal("2", Application.loadedLevelName);
		// GoNextScene loads within one step and records scene 2 as PreviousLevel, which Previous
		// then returns to.
		Result("NextButton").GoNextScene();
		Engine.Step();
		Assert.Equal(("3", "2"), (Application.loadedLevelName, GameParam.PreviousLevel));
		Result("PreviousButton").Previous();
		Engine.Run(0.6f);
		Assert.Equal("2", Application.loadedLevelName);
		Result("ViewButton").ChangeView();
		Assert.True(The<TraceCamera>().isWideView);
		Result("RetryButton").RetryNoAd();
		Engine.Run(0.6f);
		Assert.Equal("2", Application.loadedLevelName);
		Result("MenuButton").Menu();
		Engine.Run(0.6f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Same(ads, Assert.Single(Object.FindObjectsOfType<AdMobCtrl>()));
	}

	/// <summary>A button of the finish UI, which the goal shows.</summary>
	static RetryButton Result(string name)
	{
		// The step lets a newly loaded stage start. If the named button is not active yet, Finish
		// is sent to the goal with the player to bring up the result UI.
		Engine.Step();
		if (GameObject.Find(name) == null) The<Goal>().SendMessage("Finish", GameObject.FindGameObjectWithTag("Player"));
		return GameObject.Find(name).GetComponent<RetryButton>();
	}

	/// <summary>
	/// Only the Share: lines are joined, so other console output does not break the equality
	/// checks.
	/// </summary>
	string Shares => string.Join("\n", log.ToString().Split('\n').Where(l => l.StartsWith("Share: ")));

	[Fact]
	public void TweetsWriteTheScreenshotThenShareTheComposedText()
	{
		StartAt("1");
		SaveData save = GameParam.GetSaveData();
		save.deathNum = 4;
		save.language = 0;
		Tweet tweet = Add<Tweet>("Tweet");
		// hashTag is private, so it is read by reflection to build the expected text.
		string tag = (string)typeof(Tweet).GetField("hashTag", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tweet);
		string path = Path.Combine(Application.persistentDataPath, "Screenshot.png");
		// An old file is placed at the screenshot path so the test can see it replaced.
		File.WriteAllText(path, "old");
		tweet.DoTweetTry();
		tweet.DoTweetResult();
		// Nothing is shared in the calling frame. Two steps later the screenshot is written, and
		// the two calls have produced a single Share line of text, URL and path joined by " | ".
		Assert.Equal("", Shares);
		Engine.Step();
		Engine.Step();
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		Assert.Equal(@"Share: STAGE:1\nRocket No 5\n" + tag + @" \n | " + tweet.URL + " | " + path, Shares);

		// Once a rank is set, DoTweetResult switches to the cleared wording with the rank.
		GameParam.PlayerInfo.rank = GameParam.PLAY_RANK.A;
		tweet.DoTweetResult();
		Engine.Step();
		Engine.Step();
		Assert.EndsWith(@"Share: STAGE: 1 Cleared\nRANK: A\nRocket No. 5\n" + tag + @" \n | " + tweet.URL + " | " + path, Shares);

		// With language -1 and the system language set to Japanese, the newest line must contain
		// the Japanese text but must not start with it right after the prefix.
		save.language = -1;
		Application.systemLanguage = SystemLanguage.Japanese;
		tweet.DoTweetTry();
		Engine.Step();
		Engine.Step();
		Assert.Contains(@"5号機がSTAGE1を攻略中。\n\n" + tag, Shares.Split('\n').Last());
		Assert.DoesNotMatch(@"^Share: 5号機", Shares.Split('\n').Last());

		// Language 2 gives an empty message before the tag.
		save.language = 2;
		tweet.DoTweet();
		Engine.Step();
		Engine.Step();
		Assert.StartsWith(@"Share: \n" + tag + @" \n | ", Shares.Split('\n').Last());

		// With the screenshot deleted, TweetImmidiate shares with the URL and path.
		// RetryButton.Tweet shares nothing at first, then two frames later shares with an empty
		// URL and a newly written screenshot.
		File.Delete(path);
		tweet.TweetImmidiate();
		Assert.EndsWith(" | " + tweet.URL + " | " + path, Shares);
		Engine.Step();
		Add<RetryButton>("Retry").Tweet();
		Assert.DoesNotContain(" |  | ", Shares);
		Engine.Step();
		Engine.Step();
		Assert.EndsWith(" |  | " + path, Shares);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(path).Take(4));
	}

	[Fact]
	public void ScreensAndClearEventsReachAnalytics()
	{
		StartAt("Menu");
		// Scene 2 is loaded right after the menu starts and the goal trigger is sent by hand. The
		// log must then hold the menu screen, the stage screen and the first clear, in that order.
		Application.LoadLevel("2");
		Engine.Run(0.1f);
		GameObject rocket = GameObject.FindGameObjectWithTag("Player");
		The<Goal>().SendMessage("OnTriggerEnter2D", rocket.GetComponent<Collider2D>());
		Engine.Step();
		string[] hits = log.ToString().Split('\n').Where(l => l.StartsWith("Analytics: ")).ToArray();
		Assert.Equal(new[] { "Analytics: Menu", "Analytics: Stage2", "Analytics: Stage2Clearfirst" }, hits);
	}

	[Fact]
	public void WithoutTheSceneListTheScreenNameAndTheNextLevelServe()
	{
		// SceneInfos.json is moved aside and restored in finally, so later tests still find it
		// even if an assert fails.
		string list = Path.Combine(Application.dataPath, "Resources", "SceneInfos.json");
		File.Move(list, list + ".off");
		try
		{
			// Without the list, the screen name comes from screenName and the next scene from
			// GameParamSetter.nextLevel.
			Engine.AddScene("Bonus", () =>
			{
				GoogleAnalyticsCtrl screen = Add<GoogleAnalyticsCtrl>("GoogleAnalyticsCtrl");
				screen.screenType = GoogleAnalyticsCtrl.SCREEN.STAGE;
				screen.screenName = "BonusScreen";
				Add<GameParamSetter>("GameParamSetter").nextLevel = "Last";
			});
			Engine.AddScene("Last", () => { });
			Application.LoadLevel("Bonus");
			Engine.Step();
			Engine.Step();
			Assert.Contains("Analytics: BonusScreen", log.ToString());
			GameParam.GoNextScene();
			Engine.Step();
			Assert.Equal("Last", Application.loadedLevelName);
		}
		finally { File.Move(list + ".off", list); }
	}

	[Fact]
	public void TheModelBlinksBreathesAndTurnsTowardTheHeldMouse()
	{
		StartAt("Menu");
		SimpleModel simple = The<SimpleModel>();
		// live2DModel is private, so it is read by reflection.
		Live2DModelUnity model = (Live2DModelUnity)typeof(SimpleModel).GetField("live2DModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(simple);
		Assert.True(Live2D.initialized);
		Assert.Single(model.textures);
		float minEye = 1f, minBreath = 1f, maxBreath = 0f;
		// 240 steps give time for a blink and a breath. The lowest eye value and the range of the
		// breath value are tracked.
		for (int i = 0; i < 240; i++)
		{
			Engine.Step();
			minEye = Mathf.Min(minEye, model.getParamFloat("PARAM_EYE_L_OPEN"));
			float breath = model.getParamFloat("PARAM_BREATH");
			minBreath = Mathf.Min(minBreath, breath);
			maxBreath = Mathf.Max(maxBreath, breath);
		}
		Assert.True(minEye < 0.1f, "it blinks");
		Assert.True(maxBreath - minBreath > 0.5f, "it breathes");
		// Each step must update and draw the model once, so the two counts stay equal.
		Assert.True(model.drawCount >= 240 && model.updateCount == model.drawCount);
		Assert.Equal(0f, model.getParamFloat("PARAM_ANGLE_Y"));

		// Holding the mouse at three quarters of the width and half the height gives angle X 10
		// and Y 0 after a second. After release X returns to 0 within two decimals.
		Engine.MouseDown(Screen.width * 0.75f, Screen.height * 0.5f);
		Engine.Run(1f);
		Assert.Equal((10f, 0f), (model.getParamFloat("PARAM_ANGLE_X"), model.getParamFloat("PARAM_ANGLE_Y")));
		Assert.True(model.getParamFloat("PARAM_HAIR_FRONT") != 0f, "physics swings the hair after the head");
		Engine.MouseUp();
		Engine.Run(1f);
		Assert.Equal(0f, model.getParamFloat("PARAM_ANGLE_X"), 2);
	}
}
