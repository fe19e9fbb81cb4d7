/*
 * Plays stage 1 with held keys, the on-screen booster buttons and velocities set directly, and
 * checks the rocket's boosters and physics, the HUD texts, the speed effects, crash and respawn,
 * and the goal's result screen. Values in GameParam.PlayerInfo and the save are shared statics
 * reset by the base class before each test. Most checks follow Engine.Step or Engine.Run, because
 * the game code reacts on the next frames. Analytics output is read back from the captured console
 * in log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// Looked up by tag on every use instead of being cached across frames.
	/// </summary>
	static Rigidbody2D Body => GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();

	[Fact]
	public void HeldKeysAndGuiButtonsBoostTheRocketAndTheHudFollows()
	{
		StartAt("1");
		// Holding only LeftArrow fires rockets[0] alone: its boost sprite grows while the other
		// stays at zero scale, and the body spins clockwise (angular velocity below zero).
		Engine.Press(KeyCode.LeftArrow);
		Engine.Run(0.5f);
		Rocket[] rockets = The<Player>().GetComponentsInChildren<Rocket>();
		Assert.True(rockets[0].isEnableBoost && !rockets[1].isEnableBoost);
		Assert.True(rockets[0].GetComponentInChildren<BoostSprite>().transform.localScale.x > 0f);
		Assert.Equal(Vector3.zero, rockets[1].GetComponentInChildren<BoostSprite>().transform.localScale);
		Assert.True(Body.angularVelocity < 0f, "the left booster turns the nose right");
		Engine.Release(KeyCode.LeftArrow);

		// Sending "down" to ButtonR0 acts as a held GUI button. With LeftArrow also held, the
		// rocket climbs.
		GameObject.Find("ButtonR0").SendMessage("down");
		Engine.Press(KeyCode.LeftArrow);
		Engine.Run(1f);
		Assert.True(Body.velocity.y > 0f);
		// The 0.5 s run earlier plus this 1 s run gives about 1.5 s of play time, checked to one
		// decimal place.
		Assert.Equal(1.5f, GameParam.PlayerInfo.playTime, 1);
		Assert.Equal(GameParam.PlayerInfo.playTime.ToString("F3") + " [sec]", TextOf("TimeText"));
		// The speed text is the body speed times 10 with one decimal. For example, a speed of 3.2
		// shows "32.0[m/s]".
		Assert.Equal((Body.velocity.magnitude * 10).ToString("F1") + "[m/s]", TextOf("SpeedText"));
		Assert.Equal(("1", "0", "STAGE: 1"), (TextOf("StageNumText"), TextOf("CoinText"), TextOf("StageName")));
		// SpeedText is put on a fresh Text so that its "Speed : " format is checked apart from the
		// HUD.
		SpeedText speed = Add<Text>("SpeedLabel").gameObject.AddComponent<SpeedText>();
		Engine.Step();
		Assert.StartsWith("Speed : ", speed.GetComponent<Text>().text);

		SaveData save = GameParam.GetSaveData();
		GameObject.Find("ButtonR0").SendMessage("up");
		// These options are read by ChangeToPlay. With lrReversal the same held LeftArrow now
		// drives rockets[1], rocketMoment 1 gives angular drag 10, and quality 1 turns the
		// vignette off.
		save.lrReversal = 1; save.rocketMoment = 1; save.quality = 1;
		The<IngameMenuChanger>().ChangeToPlay();
		Engine.Step();
		Assert.True(rockets[1].isEnableBoost && !rockets[0].isEnableBoost);
		Assert.Equal(10f, Body.angularDrag);
		Assert.False(The<Player>().vignetteScript.enabled);
	}

	[Fact]
	public void FastAlongTheNoseTheSpeedEffectsSwitchOnAndOff()
	{
		StartAt("1");
		SoundManager sound = SoundManager.Instance;
		// An upward velocity of 50 turns on the speed force, its trail and fire clones, the motion
		// blur, the particles and the speed mixer snapshot after a single frame.
		Body.velocity = new Vector2(0f, 50f);
		Engine.Step();
		Player player = The<Player>();
		Assert.True(player.isSpdForceActive && player.SpdForceObject.activeSelf);
		Assert.NotNull(Named("SpeedTrail(Clone)"));
		Assert.NotNull(Named("EffectFire(Clone)"));
		Assert.True(player.motionBlurScript.enabled && player.effectSpeedParticle.enableEmission);
		Assert.Same(sound.speedSS, sound.mixer.current);
		Engine.Step();
		// The speed-force collider is checked a frame later, after its radius has grown past 0.65.
		Assert.True(player.SpdForceObject.GetComponent<CircleCollider2D>().radius > 0.65f);
		Engine.Step();
		// Two frames in, the speed sound is expected on exactly one source.
		Assert.Single(sound.gameObject.GetComponents<AudioSource>(), s => s.isPlaying && s.clip == sound.SE[(int)SE.PlayerSpd]);

		// Reversing the velocity turns every speed effect off within a frame and returns the mixer
		// to its normal snapshot.
		Body.velocity = new Vector2(0f, -50f);
		Engine.Step();
		Assert.False(player.isSpdForceActive || player.SpdForceObject.activeSelf || player.motionBlurScript.enabled);
		Assert.Same(sound.normalSS, sound.mixer.current);
	}

	[Fact]
	public void TheSpeedForceBreaksBlocksCollectsCoinsAndSpikesReflect()
	{
		StartAt("1");
		SpeedForceBlock block = null;
		Engine.Build(() =>
		{
			// The breakable block sits two units above the rocket, in the path of the velocity set
			// below.
			block = Scenes.Add<SpeedForceBlock>("Block", null, 0f, 2f);
			Scenes.Circle(block.gameObject, 0.5f, true);
		});
		Body.velocity = new Vector2(0f, 20f);
		Engine.Run(0.1f);
		Assert.True(block == null);
		// Breaking the block must cost more than 5% of the speed: the upward velocity must drop
		// below 20 * 0.95 = 19.
		Assert.True(Body.velocity.y < 20f * 0.95f);
		Engine.Run(0.3f);
		// Another 0.3 s of flight should collect the stage's Coin.
		Assert.True(Named("Coin") == null && GameParam.PlayerInfo.coin > 0);

		// The speed-force object is moved to the Water layer before the rocket is placed at (1, 3)
		// and turned -90 degrees to face along its +x velocity. The assert expects the contact
		// that follows to send it back.
		The<Player>().SpdForceObject.layer = LayerMask.NameToLayer("Water");
		The<Player>().transform.position = new Vector3(1f, 3f, 0f);
		Body.velocity = new Vector2(20f, 0.1f);
		The<Player>().transform.rotation = Quaternion.Euler(0f, 0f, -90f);
		Engine.Run(0.05f);
		Assert.True(Body.velocity.x < 0f, "the spike reflects the rocket");
	}

	[Fact]
	public void ACrashAddsTimeAndDeathThenTheRocketRespawns()
	{
		StartAt("1");
		Player player = The<Player>();
		// Placed at (2.5, 2) and moving up, the rocket should crash within 0.2 s. It is
		// deactivated, gains more than 10 s of play time, counts one death and leaves four
		// Fragment objects plus a Text10Sec clone.
		player.transform.position = new Vector3(2.5f, 2f, 0f);
		Body.velocity = new Vector2(0f, 3f);
		Engine.Run(0.2f);
		Assert.False(player.gameObject.activeSelf);
		Assert.True(GameParam.PlayerInfo.playTime > 10f);
		Assert.Equal(1, GameParam.GetSaveData().deathNum);
		Assert.Equal(4, Object.FindObjectsOfType<GameObject>().Count(g => g.name.StartsWith("Fragment")));
		Assert.NotNull(Named("Text10Sec(Clone)"));
		// After 1.5 s more the same rocket is active again, within 0.2 of the origin.
		Engine.Run(1.5f);
		Assert.True(player.gameObject.activeSelf);
		Assert.True(player.transform.position.magnitude < 0.2f);

		int FireLines() => Object.FindObjectsOfType<GameObject>().Count(g => g.name == "EffectFireLine(Clone)");
		int lines = FireLines();
		GameObject wall = null;
		// The wall below has a solid collider and a Rejector with power 300. With zero velocity
		// the rocket falls onto it, which adds one fire line and a crash effect and pushes the
		// rocket up.
		Engine.Build(() => { wall = Scenes.Obj("Wall", null, 0f, -1f); Scenes.Circle(wall, 0.5f, false); wall.AddComponent<Rejector>().rejectPower = 300f; });
		Body.velocity = Vector2.zero;
		Engine.Run(0.1f);
		Assert.Equal(lines + 1, FireLines());
		Assert.NotNull(Named("ClushEffect(Clone)"));
		Assert.True(Body.velocity.y > 1f, "the rejector pushes the rocket away");
		// The fire lines are gone after 1.2 s. With effectFireLinePrefab cleared, a second contact
		// must still produce the crash effect.
		Engine.Run(1.2f);
		Assert.Equal(0, FireLines());
		player.effectFireLinePrefab = null;
		player.transform.position = new Vector3(0f, -0.5f, 0f);
		Engine.Run(0.1f);
		Assert.NotNull(Named("ClushEffect(Clone)"));

		// Retry counts as another death, so the total goes from one to two.
		Object.FindObjectOfType<Goal>().Retry();
		Assert.Equal(2, GameParam.GetSaveData().deathNum);
	}

	[Fact]
	public void FlyingIntoTheGoalSavesTheClearAndShowsTheResult()
	{
		StartAt("1");
		// Holding both arrows for 3 s flies the rocket into stage 1's goal. The clear time is then
		// on disk and reported as a first clear.
		Engine.Press(KeyCode.LeftArrow);
		Engine.Press(KeyCode.RightArrow);
		Engine.Run(3f);
		Assert.Equal(GameParam.PLAY_STATE.RESULT, GameParam.playState);
		float time = GameParam.PlayerInfo.playTime;
		Assert.Equal(time, Save.Read<SaveData>().GetClearTime(0));
		Assert.Contains("Analytics: Stage1Clearfirst", log.ToString());
		Assert.Equal("TIME: " + time.ToString("F3") + " [sec]\nRANK:", TextOf("Time"));
		Assert.Equal(("S", "New Record!!", "STAGE: 1"), (TextOf("Rank"), TextOf("BestTime"), TextOf("StageName")));
		Assert.False(Active("ControlButtons"));
		Assert.False(Active("Player"));

		// After a retry, a forced Finish with 99 s gives rank C and shows the earlier best time,
		// which stays the stored clear time.
		Click("RetryButton", "RetryNoAd");
		Engine.Run(1f);
		GameParam.PlayerInfo.playTime = 99f;
		The<Goal>().SendMessage("Finish", The<Player>().gameObject);
		Engine.Step();
		Assert.Equal(("C", "BEST: " + time.ToString("F3") + " [sec]"), (TextOf("Rank"), TextOf("BestTime")));
		// Without the "first" suffix, the analytics line ends right after Stage1Clear. Carriage
		// returns are removed so the newline match works with either line ending.
		Assert.Contains("Analytics: Stage1Clear\n", log.ToString().Replace("\r", ""));
		Assert.Equal(time, GameParam.GetSaveData().GetClearTime(0));

		// With finishUI null and a null object, Finish still moves on and loads scene 2 after
		// about a second.
		The<Goal>().finishUI = null;
		The<Goal>().SendMessage("Finish", (GameObject)null);
		Engine.Run(1.1f);
		Assert.Equal("2", Application.loadedLevelName);
	}
}
