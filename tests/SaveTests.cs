/*
 * Checks save data at file level: the file written through SaveSetUpper survives a fresh read, is
 * not plain JSON on disk, and can be removed. Save.Read gives null for a missing or unreadable
 * file, and CheckLength renumbers the stage list by index.
 */
using System.IO;
using System.Linq;
using JsonFx.Json;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	string SavePath => Path.Combine(dataDir, "Save");

	[Fact]
	public void SaveSetUpperStartsProgressThatSurvivesARestartAndCanBeRemoved()
	{
		// Only SaveSetUpper is placed in the Menu scene, with isTestSaveReadWrite set, so the two
		// steps run its start-up alone.
		Engine.AddScene("Menu", () => Add<SaveSetUpper>("SaveSetUpper").isTestSaveReadWrite = true);
		Application.LoadLevel("Menu");
		Engine.Step();
		Engine.Step();

		SaveData data = GameParam.GetSaveData();
		Assert.Equal(new[] { 0, 1, 2 }, data.stageList.Select(s => s.stageNo));
		Assert.Equal(1, data.saveNum);
		string onDisk = File.ReadAllText(SavePath);
		Assert.DoesNotContain("stageList", onDisk);
		// The text on disk lacks the stageList key and JsonReader rejects it, which shows the
		// stored form is not plain JSON.
		Assert.Throws<JsonDeserializationException>(() => JsonReader.Deserialize<SaveData>(onDisk));

		data.SetClear(0, 12.5f);
		Assert.True(GameParam.WriteSaveData());
		SaveData read = Save.Read<SaveData>();
		Assert.Equal(2, read.saveNum);
		Assert.True(read.stageList[0].isClear);
		Assert.Equal(12.5f, read.GetClearTime(0));
		Assert.Equal(0, read.GetCleardStageMax());

		GameParam.RemoveSaveData();
		// After removal, both a fresh read and the in-memory save report -1 from
		// GetCleardStageMax.
		Assert.Equal(-1, Save.Read<SaveData>().GetCleardStageMax());
		Assert.Equal(-1, GameParam.GetSaveData().GetCleardStageMax());
	}

	[Fact]
	public void SaveReadGivesNullForMissingOrNonJsonFiles()
	{
		Assert.Null(Save.Read<SaveData>());
		// The bad text is passed through Crypt first, so the read gets past the file step and
		// fails at parsing, which logs the message.
		File.WriteAllText(SavePath, new Crypt().EnCrypt("not json {"));
		Assert.Null(Save.Read<SaveData>());
		Assert.Contains("Fail to Load Savedata", log.ToString());
	}

	[Fact]
	public void CheckLengthAppendsStagesNumberedByIndex()
	{
		SaveData data = new SaveData();
		data.Init();
		// The last entry is dropped and entry 1 is marked cleared. CheckLength must append one
		// stage numbered 2 from its index.
		data.stageList.RemoveAt(2);
		data.stageList[1].isClear = true;
		data.CheckLength();
		Assert.Equal(new[] { 0, 1, 2 }, data.stageList.Select(s => s.stageNo));
		data.stageList[2].isClear = true;
		Assert.Equal(2, data.GetCleardStageMax());
	}
}
