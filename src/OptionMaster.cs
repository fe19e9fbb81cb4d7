/*
 * Binds option-screen controls to the shared SaveData from GameParam. SetupOptions copies saved
 * values into the sliders and texts, refreshes each checker group and hides the save panels. Each
 * Update handler clamps its index, stores it in SaveData, redraws its checker group so only the
 * matching entry is active, and plays the decide sound. Changes stay in memory here;
 * DeleteSaveData is the only method that writes save data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionMaster : MonoBehaviour {

	public Slider bgmSlider;
	public Slider seSlider;
	public Slider qualitySlider;

	public Text deathText;
	public Text saveNumText;

	public Animator savePanel2;
	public Animator savePanel3;

	/// <summary>
	/// Bool parameter name shared by both save panel animators.
	/// </summary>
	public string animBoolName = "isShow";

	/// <summary>
	/// Entry i of each checker array is shown only when the saved index for that setting equals i.
	/// </summary>
	public GameObject[] playStyleChecker;
	public GameObject[] lrReversalChecker;
	public GameObject[] quicknessChecker;
	public GameObject[] languageChecker;

	private SoundManager soundManager;


	// Use this for initialization
	void Start () {
		SetupOptions();
		soundManager = SoundManager.Instance;
	}

	// Update is called once per frame
	void Update () {}

	void playSE(SE se){
		if(soundManager){
			soundManager.PlaySE(se);
		}
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so on first activation SetupOptions runs twice; later
	/// re-enables refresh the controls from save data.
	/// </summary>
	public void OnEnable(){
		SetupOptions();
	}

	public void SetupOptions(){
		// sliders
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			if(bgmSlider != null){
				bgmSlider.value = saveData.audioVolume;
			}
			if(seSlider != null){
				seSlider.value = saveData.seVolume;
			}
			if(qualitySlider != null){
				qualitySlider.value = saveData.quality;
			}
			Debug.Log ("set up quality = " + saveData.quality);
			
			if(deathText != null){
				deathText.text = saveData.deathNum.ToString();
			}
			
			if(saveNumText != null){
				saveNumText.text = saveData.saveNum.ToString();
			}

			UpdateStyleChecker();
			UpdateLrReversalChecker();
			UpdateQuicknessChecker();
			UpdateLanguageChecker();
		}
		HideSavePanel2();
	}

	/// <summary>
	/// Opens panel 2 if closed; closing it also closes panel 3.
	/// </summary>
	public void ChangeSavePanel2(){
		if(savePanel2 != null){
			if(! savePanel2.GetBool(animBoolName)){
				savePanel2.SetBool(animBoolName, true);
			} else {
				HideSavePanel2();
			}
		}
	}

	public void HideSavePanel2(){
		if(savePanel2 != null){
			savePanel2.SetBool(animBoolName, false);
		}
		if(savePanel3 != null){
			savePanel3.SetBool(animBoolName, false);
		}
	}

	public void OpenSavePanel3(){
		if(savePanel3 != null){
			savePanel3.SetBool(animBoolName, true);
		}
	}

	/// <summary>
	/// Resets the save object in place and writes it, then either plays the fader's delete fade or
	/// reloads scene 0 directly.
	/// </summary>
	public void DeleteSaveData(){
		SaveData saveData = GameParam.GetSaveData();
		saveData.Init();

		GameParam.WriteSaveData();

		FaderCanvas fader = GameObject.FindObjectOfType<FaderCanvas>();
		if(fader != null){
			fader.SetSaveDeleteFade();
		} else {
			Application.LoadLevel(0);
		}
	}



	/// <summary>
	/// The volume is applied from the saved value, even when the slider is missing.
	/// </summary>
	public void UpdateSliderBgmVol(){
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null && bgmSlider != null){
			saveData.audioVolume = bgmSlider.value;
		}

		// set volume
		SoundManager soundManager = SoundManager.Instance;
		soundManager.volume.BGM = saveData.audioVolume;
	}

	public void UpdateSliderSeVol(){
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null && seSlider != null){
			saveData.seVolume = seSlider.value;
		}

		SoundManager soundManager = SoundManager.Instance;
		soundManager.volume.SE = saveData.seVolume;

		// Plays a sound so the new effect level is heard at once.
		playSE(SE.Decide);
	}

	public void UpdateSliderQualityVol(){
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null && qualitySlider != null){
			// The cast truncates; e.g. 1.7 is stored as 1.
			saveData.quality = (int)qualitySlider.value;
		}
	}



	/// <summary>
	/// Out-of-range input is clamped; e.g. 5 becomes 2. The checkers refresh even if no save data
	/// exists.
	/// </summary>
	public void UpdateStyle(int style){
		style = Mathf.Clamp(style, 0, 2);

		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			saveData.playStyle = style;
		}
		UpdateStyleChecker();

		playSE(SE.Decide);
	}

	/// <summary>
	/// Null entries are skipped; if the saved index is beyond the array, every entry is turned off.
	/// </summary>
	public void UpdateStyleChecker(){
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			for(int i = 0; i < playStyleChecker.Length; i++){
				if(playStyleChecker[i] != null){
					if(i == saveData.playStyle){
						playStyleChecker[i].SetActive(true);
					} else {
						playStyleChecker[i].SetActive(false);
					}
				}
			}
		}
	}

	public void UpdateLrReversal(int rev){
		rev = Mathf.Clamp(rev, 0, 1);

		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			saveData.lrReversal = rev;
		}
		UpdateLrReversalChecker();

		playSE(SE.Decide);
	}

	public void UpdateLrReversalChecker(){
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			for(int i = 0; i < lrReversalChecker.Length; i++){
				if(lrReversalChecker[i] != null){
					if(i == saveData.lrReversal){
						lrReversalChecker[i].SetActive(true);
					} else {
						lrReversalChecker[i].SetActive(false);
					}
				}
			}
		}
	}


	/// <summary>
	/// Stored as rocketMoment, which Player.ApplySettingsToPlayer uses to pick an angular drag
	/// value.
	/// </summary>
	public void UpdateQuickness(int quick){
		quick = Mathf.Clamp(quick, 0, 1);

		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			saveData.rocketMoment = quick;
		}
		UpdateQuicknessChecker();

		playSE(SE.Decide);
	}

	public void UpdateQuicknessChecker(){
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			for(int i = 0; i < quicknessChecker.Length; i++){
				if(quicknessChecker[i] != null){
					if(i == saveData.rocketMoment){
						quicknessChecker[i].SetActive(true);
					} else {
						quicknessChecker[i].SetActive(false);
					}
				}
			}
		}
	}


	/// <summary>
	/// Clamped to 0 to 2, matching three language options.
	/// </summary>
	public void UpdateLanguage(int language){
		language = Mathf.Clamp(language, 0, 2);

		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			saveData.language = language;
		}
		UpdateLanguageChecker();

		playSE(SE.Decide);
	}

	public void UpdateLanguageChecker(){
		SaveData saveData = GameParam.GetSaveData();
		if(saveData != null){
			for(int i = 0; i < languageChecker.Length; i++){
				if(languageChecker[i] != null){
					if(i == saveData.language){
						languageChecker[i].SetActive(true);
					} else {
						languageChecker[i].SetActive(false);
					}
				}
			}
		}
	}
}
