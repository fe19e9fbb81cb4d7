/*
 * Covers scene flow and the shared sound manager: button and fade jumps, GameParam.GoNextScene
 * with NextLevel, SceneJumper fallbacks, Escape to the menu and to quit, the pause menu's
 * real-time delay, the Thanks scene's totals and the rank limits. Loads through a fade finish only
 * after Engine.Run of a bit more than the fade, while direct GoNextScene calls finish after one
 * step. Clear writes stage times into the save before a scene starts, so the totals are computed
 * from them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
	[Fact]
	public void ButtonsFadesAndEscapeChangeScenes()
	{
		StartAt("Menu");
		// The jump waits for a fade: right after the click Menu is still loaded, and after 0.6 s
		// stage 1 is.
		Click("StageButton", "JumpNextScene");
		Assert.Equal("Menu", Application.loadedLevelName);
		Engine.Run(0.6f);
		Assert.Equal("1", Application.loadedLevelName);

		GameParam.GoNextScene();
		Engine.Step();
		Assert.Equal("2", Application.loadedLevelName);
		// One more step lets the newly loaded scene set its next scene name.
		Engine.Step();
		Assert.Equal("3", GameParam.GetNextSceneName());

		// In a stage, Escape returns to the menu after the fade. In the menu, a fresh press after
		// a release sets isQuitting.
		Engine.Press(KeyCode.Escape);
		Engine.Run(1.1f);
		Assert.Equal("Menu", Application.loadedLevelName);

		Engine.Release(KeyCode.Escape);
		Engine.Step();
		Engine.Press(KeyCode.Escape);
		Engine.Step();
		Assert.True(Application.isQuitting);
	}

	/// <summary>
	/// Each row starts in scene "from", sets NextLevel to "next" and expects "expected" one step
	/// after GoNextScene. An empty NextLevel reloads scene 2, NextLevel "2" from scene 2 loads 3,
	/// and "Thanks" loads Thanks.
	/// </summary>
	[Theory]
	[InlineData("", "2", "2")]
	[InlineData("2", "2", "3")]
	[InlineData("Thanks", "3", "Thanks")]
	public void GoNextSceneReloadsFollowsTheListOrEndsAtThanks(string next, string from, string expected)
	{
		StartAt(from);
		GameParam.NextLevel = next;
		GameParam.GoNextScene();
		Engine.Step();
		Assert.Equal(expected, Application.loadedLevelName);
	}

	/// <summary>
	/// From Menu an unknown target falls back to stage 1. From Thanks it falls back to Menu. A
	/// known name loads as given.
	/// </summary>
	[Theory]
	[InlineData("Menu", "nowhere", "1")]
	[InlineData("Thanks", "nowhere", "Menu")]
	[InlineData("Thanks", "2", "2")]
	public void SceneJumperFallsBackToTheNextIndexThenToTheFirst(string from, string target, string expected)
	{
		StartAt(from);
		SceneJumper jumper = The<SceneJumper>();
		jumper.nextScene = target;
		jumper.jumpNextScene();
		Engine.Step();
		Assert.Equal(expected, Application.loadedLevelName);
	}

	[Fact]
	public void OneSoundManagerPlaysOnFreeSourcesWithSquaredVolumes()
	{
		StartAt("Menu");
		SoundManager sound = SoundManager.Instance;
		AudioSource[] sources = sound.gameObject.GetComponents<AudioSource>();
		AudioSource bgm = sources[0];
		// sources[0] is the BGM source, and the menu track is expected at BGM index 1.
		sound.PlayBGM((int)BGM.Menu);
		Assert.True(bgm.isPlaying && bgm.clip == sound.BGM[1]);
		// Three Decide requests leave only two sources playing Decide, and two PlaySECountinue
		// calls start Goal only once.
		sound.PlaySE(SE.Decide);
		sound.PlaySE(SE.Decide);
		sound.PlaySE(SE.Decide);
		sound.PlaySECountinue(SE.Goal);
		sound.PlaySECountinue(SE.Goal);
		Assert.Equal(2, sources.Count(s => s.isPlaying && s.clip == sound.SE[(int)SE.Decide]));
		Assert.Single(sources, s => s.isPlaying && s.clip == sound.SE[(int)SE.Goal]);
		sound.PlayVoice(1);
		Assert.Single(sources, s => s.isPlaying && s.clip == sound.Voice[1]);

		// SE volume 0.5 is squared to 0.25 on sources[1] after a frame. Mute reaches every source.
		sound.volume.SE = 0.5f;
		sound.volume.Mute = true;
		Engine.Step();
		Assert.Equal(0.25f, sources[1].volume);
		Assert.All(sources, s => Assert.True(s.mute));
		// After 0.6 s only the BGM and the voice are still playing, in that order.
		Engine.Run(0.6f);
		Assert.Equal(new[] { bgm, sources.Last(s => s.clip == sound.Voice[1]) }, sources.Where(s => s.isPlaying));
		sound.StopVoice();
		sound.StopSE();
		sound.StopBGM();
		Assert.DoesNotContain(sources, s => s.isPlaying);

		// SEPlayer plays its startSE on the frame after it is added.
		Add<SEPlayer>("SEPlayer").startSE = SE.Launch;
		Engine.Step();
		Assert.Single(sources, s => s.isPlaying && s.clip == sound.SE[(int)SE.Launch]);

		// Loading stage 1 keeps the same single manager. Adding SetResultSnapShot and calling
		// SetFadeLoadDefault each switch the mixer snapshot.
		Application.LoadLevel("1");
		Engine.Run(0.5f);
		Assert.Same(sound, Assert.Single(Object.FindObjectsOfType<SoundManager>()));
		Add<SetResultSnapShot>("Result");
		Engine.Step();
		Assert.Same(sound.resultSS, sound.mixer.current);
		The<FaderCanvas>().SetFadeLoadDefault();
		Assert.Same(sound.muteSS, sound.mixer.current);
	}

	[Fact]
	public void PauseMenuStopsTimeAndPlayComesBackAfterARealTimeDelay()
	{
		StartAt("1");
		// ChangeToMenu sets the time scale to 0 and swaps the player canvas for the in-game menu.
		Click("IngameMenu", "ChangeToMenu");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("InGameMenuMaster"));
		Assert.False(Active("PlayerCanvas"));
		float playTime = GameParam.PlayerInfo.playTime;
		// These options are set while paused to check that they are applied when play resumes.
		GameParam.GetSaveData().lrReversal = 1;
		GameParam.GetSaveData().rocketMoment = 1;

		// The 0.5 delay runs in real time: at 0.3 s the time scale is still 0 and play time has
		// not moved, and by 0.6 s play has resumed with the new options.
		Click("IngameMenu", "ChangeToPlayWithDelay", "0.5");
		Engine.Run(0.3f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(playTime, GameParam.PlayerInfo.playTime);
		Engine.Run(0.3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("PlayerCanvas"));
		Assert.False(Active("InGameMenuMaster"));
		Assert.Equal(10f, The<Player>().GetComponent<Rigidbody2D>().angularDrag);
		Assert.True(GameObject.Find("BoostIcon0").transform.localScale.x > 0f);
	}

	static void Clear(params float[] times)
	{
		SaveData save = GameParam.GetSaveData();
		for (int i = 0; i < times.Length; i++) save.SetClear(i, times[i]);
	}

	[Fact]
	public void TotalResultShowsTheTotalsInTurnAndHidesThem()
	{
		Clear(10f, 15f, 20f);
		GameParam.GetSaveData().deathNum = 4;
		StartAt("Thanks");
		// Clears of 10, 15 and 20 s total 45.000. Four deaths show rocket number 5, and these
		// times rank EX-S.
		Assert.Equal(("Complete!", "5", "45.000", "EX-S"), (TextOf("Clear"), TextOf("RocketNo"), TextOf("TotalTime"), TextOf("TotalRank")));
		TotalResult total = The<TotalResult>();
		// At first only the Clear line shows, after a second the rank line shows, and Switch hides
		// them again.
		Assert.True(total.mClearAnim.GetBool("isShow"));
		Assert.False(total.mRocketNoAnim.GetBool("isShow"));
		Engine.Run(1f);
		Assert.True(total.mRankAnim.GetBool("isShow"));
		total.Switch();
		Assert.False(total.mClearAnim.GetBool("isShow") || total.mRankAnim.GetBool("isShow"));
	}

	[Theory]
	[InlineData(new float[] { 5f, 15f, 25f }, "Complete!", "S")]
	[InlineData(new float[] { 11f, 16.5f, 22f }, "Complete!", "A")]
	[InlineData(new float[] { 12f, 18f, 24f }, "Complete!", "B")]
	[InlineData(new float[] { 13f }, "1", "C")]
	[InlineData(new float[0], "0", "-")]
	public void TotalRankAveragesTheClearedStages(float[] times, string cleared, string rank)
	{
		Clear(times);
		StartAt("Thanks");
		Assert.Equal((cleared, rank), (TextOf("Clear"), TextOf("TotalRank")));
	}

	/// <summary>
	/// Rows come in pairs on either side of a limit. rankTime 10 gives S up to 10, A up to 15 and B
	/// up to 20. rankTime 3 gives A up to 6 and B up to 9. Each limit is inclusive.
	/// </summary>
	[Theory]
	[InlineData(10f, 10f, "S")]
	[InlineData(10.01f, 10f, "A")]
	[InlineData(15f, 10f, "A")]
	[InlineData(15.01f, 10f, "B")]
	[InlineData(20f, 10f, "B")]
	[InlineData(20.01f, 10f, "C")]
	[InlineData(6f, 3f, "A")]
	[InlineData(6.01f, 3f, "B")]
	[InlineData(9f, 3f, "B")]
	[InlineData(9.01f, 3f, "C")]
	public void PlayRankBoundaries(float time, float rankTime, string rank)
	{
		Assert.Equal(rank, GameParam.GetRankText(GameParam.GetPlayRank(time, rankTime)));
	}
}
