/*
 * Drives the menu scene: each test starts Menu, sends UI handler messages to named objects, and
 * checks the stage buttons, preview image, pointer line, option panel and save data those handlers
 * leave behind. Button rebuilds and fades are awaited with Engine.Run of a little more than their
 * length (1.1 s or 0.6 s). A run that is too short would leave the old buttons or scene in place.
 * Save values read through GameParam are the shared statics that the base class restores before
 * each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Sorting by nextSceneName gives a fixed order, so each index picks the same stage button
	/// whatever order FindObjectsOfType returns.
	/// </summary>
	static StageButton[] Buttons() => Object.FindObjectsOfType<StageButton>().OrderBy(b => b.nextSceneName).ToArray();

	[Fact]
	public void MenuShowsOpenStagesAndSwitchesPanels()
	{
		StartAt("Menu");
		// With a fresh save only one stage is open, and it shows the placeholder time until it is
		// cleared.
		StageButton first = Assert.Single(Buttons());
		Assert.Equal(("1", "--.---"), (first.stageTextObj.text, first.timeTextObj.text));

		// Clearing stage 0 in 12.5 s should give rank A and open a second button. The rebuild
		// needs about a second before the buttons are counted.
		GameParam.GetSaveData().SetClear(0, 12.5f);
		Click("ManuMaster", "RebuildButtons");
		Engine.Run(1.1f);
		StageButton[] buttons = Buttons();
		Assert.Equal(2, buttons.Length);
		Assert.Equal(("12.500", "A"), (buttons[0].timeTextObj.text, buttons[0].rankTxtObj.text));
		Assert.Equal(GameParam.GetRankColor(GameParam.PLAY_RANK.A), buttons[0].rankTxtObj.color);
		Assert.Equal("2", buttons[1].stageTextObj.text);

		// The debug rebuild shows three buttons, one more than the cleared progress allows.
		Click("ManuMaster", "RebuildButtonsWithDebug");
		Engine.Run(1.1f);
		Assert.Equal(3, Buttons().Length);

		// SetUpNext writes the save, so the counter on disk is one past the value read before the
		// option panel opened.
		int saves = GameParam.GetSaveData().saveNum;
		Click("ManuMaster", "SetUpOption");
		Assert.False(Active("StagePanel"));
		Assert.True(Active("OptionPanel"));
		Click("ManuMaster", "SetUpNext");
		Assert.True(Active("StagePanel"));
		Assert.Equal(saves + 1, Save.Read<SaveData>().saveNum);

		// The reset is checked after a debug rebuild, so falling back to one button shows that the
		// reset took effect and not that nothing changed.
		Click("ManuMaster", "RebuildButtonsWithDebug");
		Click("ManuMaster", "ResetSaveDataAndMenu");
		Engine.Run(1.1f);
		Assert.Single(Buttons());
	}

	[Fact]
	public void PreviewLoadsTheCaptureAndThePointerGrowsToThePickedButton()
	{
		// Clearing all stages before StartAt gives three buttons, which the index lookups below
		// rely on.
		GameParam.GetSaveData().DebugSetStagesClear();
		StartAt("Menu");
		Image image = The<CapturePreview>().GetComponent<Image>();
		// The preview starts on the sprite named default with the loading icon shown, and it swaps
		// to stage one's capture within half a second.
		Assert.Equal("default", image.sprite.name);
		Assert.True(Active("LoadingIcon"));
		Engine.Run(0.5f);
		Assert.Equal("Capture/1", image.sprite.name);
		Assert.False(Active("LoadingIcon"));

		StageButton second = Buttons()[1];
		second.SendMessage("SetStageSelected");
		LineRenderer line = The<ColliderTest>().lineRenderer;
		Engine.Step();
		Assert.True(line.enabled);
		Engine.Run(0.4f);
		Assert.Equal("Capture/2", image.sprite.name);
		// The pointer's fourth point (index 3) must end at the picked button's local (-8, -8),
		// transformed to world space, within 1e-3.
		Assert.True(Vector3.Distance(second.transform.TransformPoint(new Vector3(-8f, -8f, 0f)), line.GetPosition(3)) < 1e-3f);

		// A trigger contact with the third button sets the request to 3 at once. One frame later
		// the line is still more than a unit short of that button.
		The<ColliderTest>().SendMessage("OnTriggerEnter", Buttons()[2].GetComponent<Collider>());
		Assert.Equal(3, The<CapturePreview>().RequestNum);
		Engine.Step();
		Assert.True(Vector3.Distance(Buttons()[2].transform.TransformPoint(new Vector3(-8f, -8f, 0f)), line.GetPosition(3)) > 1f);

		CapturePreview preview = The<CapturePreview>();
		// Whatever the index was, three calls forward and two calls back leave stageNum exactly
		// one below RequestNum in both checked pairs.
		preview.PreViewNext();
		preview.PreViewNext();
		preview.PreViewNext();
		Assert.Equal((2, 3), (preview.stageNum, preview.RequestNum));
		preview.preViewBefore();
		preview.preViewBefore();
		Assert.Equal((1, 2), (preview.stageNum, preview.RequestNum));
	}

	[Fact]
	public void OptionsLandInTheSaveAndTheSoundManager()
	{
		StartAt("Menu");
		Click("ManuMaster", "SetUpOption");
		OptionMaster options = The<OptionMaster>();
		SaveData save = GameParam.GetSaveData();

		// The slider values are set directly and then each handler is sent. This checks that the
		// handlers copy the values into the save and into the sound manager.
		options.bgmSlider.value = 0.5f;
		options.seSlider.value = 0.25f;
		options.qualitySlider.value = 1f;
		Click("OptionPanel", "UpdateSliderBgmVol");
		Click("OptionPanel", "UpdateSliderSeVol");
		Click("OptionPanel", "UpdateSliderQualityVol");
		Assert.Equal((0.5f, 0.25f, 1), (save.audioVolume, save.seVolume, save.quality));
		Assert.Equal((0.5f, 0.25f), (SoundManager.Instance.volume.BGM, SoundManager.Instance.volume.SE));

		// String arguments stand in for UI event parameters. Quickness "5" is stored as
		// rocketMoment 1, and it lights the second quickness checker.
		Click("OptionPanel", "UpdateStyle", "2");
		Click("OptionPanel", "UpdateLrReversal", "1");
		Click("OptionPanel", "UpdateQuickness", "5");
		Click("OptionPanel", "UpdateLanguage", "1");
		Assert.Equal((2, 1, 1, 1), (save.playStyle, save.lrReversal, save.rocketMoment, save.language));
		Assert.Equal(new[] { false, false, true }, options.playStyleChecker.Select(c => c.activeSelf));
		Assert.Equal(new[] { false, true }, options.quicknessChecker.Select(c => c.activeSelf));
		Assert.Equal(new[] { false, true, false }, options.languageChecker.Select(c => c.activeSelf));

		// SetupOptions refreshes the death and save counters in the panel from the save, so the
		// death count set just before it must appear.
		save.deathNum = 7;
		Click("OptionPanel", "SetupOptions");
		Assert.Equal(("7", save.saveNum.ToString()), (TextOf("DeathText"), TextOf("SaveNumText")));

		// ChangeSavePanel2 toggles: the first call shows panel 2, and once panel 3 is also open a
		// second call hides both.
		Click("OptionPanel", "ChangeSavePanel2");
		Click("OptionPanel", "OpenSavePanel3");
		Assert.True(options.savePanel2.GetBool("isShow") && options.savePanel3.GetBool("isShow"));
		Click("OptionPanel", "ChangeSavePanel2");
		Assert.False(options.savePanel2.GetBool("isShow") || options.savePanel3.GetBool("isShow"));

		// Deleting resets the style to 0 and the language to -1 and shows a notice. After about
		// half a second scene index 0 loads, which destroys the option panel, so options compares
		// equal to null.
		Click("OptionPanel", "DeleteSaveData");
		Assert.Equal((0, -1), (save.playStyle, save.language));
		Assert.True(Active("SaveDeleteText"));
		Engine.Run(0.6f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(options == null);
	}
}
