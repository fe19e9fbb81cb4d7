/*
 * Feeds scripted sessions to the program's console loop, with commands split by semicolons, and
 * checks the printed output and the save data it leaves.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests : GameTest
{
	string Play(string session)
	{
		Console.SetIn(new StringReader(session.Replace(";", "\n")));
		Program.Main();
		return log.ToString();
	}

	[Fact]
	public void TheReadmeSessionOpensStageOneFliesToTheGoalAndGoesOnAndBack()
	{
		string output = Play("wait 1;show;click StageButton JumpNextScene;wait 1;press LeftArrow;press RightArrow;wait 3;" +
			"release LeftArrow;release RightArrow;show;click NextButton Next;wait 1;show;press Escape;wait 1.5;release Escape;show");
		// Splitting on each "\n[" gives the output before the first show, then one part per show;
		// four shows give five parts.
		string[] shows = output.Split("\n[");
		Assert.Equal(5, shows.Length);
		Assert.StartsWith("Menu]\nStageText: 1\nTimeText: --.---", shows[1]);
		Assert.StartsWith("1]", shows[2]);
		Assert.Contains("Rank: S\nBestTime: New Record!!", shows[2]);
		Assert.Matches(@"^2\]\nStageName: STAGE: 2", shows[3]);
		Assert.Matches(@"^Menu\]\nStageText: 1\nTimeText: \d+\.\d{3}\nRankText: S\nStageText: 2", shows[4]);
	}

	[Fact]
	public void ACrashIntoTheSpikeRespawnsTheRocketWithTenSecondsAdded()
	{
		string output = Play("wait 1;click StageButton JumpNextScene;wait 1;press LeftArrow;press RightArrow;wait 0.5;release RightArrow;" +
			"wait 1;release LeftArrow;wait 2;show;unknown");
		// The crash adds ten seconds to the run, so the shown time is expected to be 12 or 13
		// seconds.
		Assert.Matches(@"TimeText: 1[23]\.\d{3} \[sec\]", output);
		Assert.Equal(1, GameParam.GetSaveData().deathNum);
		Assert.True(UnityEngine.Object.FindObjectOfType<Player>().transform.position.magnitude < 2f);
		Assert.Contains("? unknown command unknown", output);
	}
}
