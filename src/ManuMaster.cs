/*
 * Builds the stage-select menu and switches it between a stage view and an option view.
 * RebuildButtons is the one entry point: it tears down the current buttons, toggles the stageObjs
 * and optionObjs groups by menuMode, and in stage mode creates one button prefab per reachable
 * stage from save data and scene info. SetUpStage, SetUpOption and SetUpNext change menuMode, and
 * save data is written when leaving the option view for the stage view. Update keeps the panel's
 * RawImage UV height matched to its rect every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ManuMaster : MonoBehaviour {

	public Transform stagePanelParentTrans = null;
	public GameObject stageButtonPanelPrefab;

	[SerializeField] private SceneJumper pSceneJumper = null;

	public ScenesObject scenesInfoSO = null;
	/// <summary>
	/// Buttons currently on screen; the list is created in Start, so RebuildButtons needs Start to
	/// have run first.
	/// </summary>
	private List<GameObject> buttons;


	/// <summary>
	/// When true, a button is built for every scene whatever the saved progress.
	/// </summary>
	public bool isDebugAllOpenMode = false;
	/// <summary>
	/// Count of placeholder buttons, used only when scene info or save data is missing.
	/// </summary>
	public int stageNum = 15;

	public enum MENU_MODE{
		STAGE, OPTION
	}

	public MENU_MODE menuMode = MENU_MODE.STAGE;

	void Start () {
		buttons = new List<GameObject>();
		// Replaces any inspector-assigned SceneJumper with the first one found in the scene.
		pSceneJumper = GameObject.FindObjectOfType<SceneJumper>();

		RebuildButtons();
	}

	void Update () {
		ResetImageHeight();
	}

	void BuildStageButtons(){
		if(stageButtonPanelPrefab){
			SaveData saveData = GameParam.GetSaveData();

			if(scenesInfoSO != null && saveData != null){
				// Highest cleared index, raised to at least -1 and then incremented so the first
				// uncleared stage also shows; e.g. max cleared 2 gives buttons for indices 0 to 3,
				// and nothing cleared gives only stage 0.
				int openStageNum = saveData.GetCleardStageMax();

				if(openStageNum < -1){
					openStageNum = -1;
				}

				openStageNum++;

				// Keeps the inclusive loop below inside sceneInfos; with 5 scenes and all cleared,
				// 5 becomes 4.
				if(openStageNum >= scenesInfoSO.sceneInfos.Length){
					openStageNum = scenesInfoSO.sceneInfos.Length - 1;
				}


				if(isDebugAllOpenMode){
					for(int i = 0; i < scenesInfoSO.sceneInfos.Length; i++){
						GameObject newButton = Instantiate(stageButtonPanelPrefab);
						newButton.transform.SetParent(stagePanelParentTrans);
						newButton.transform.localRotation = Quaternion.identity;
						newButton.transform.localScale = Vector3.one;

						StageButton stageButton = newButton.GetComponentInChildren<StageButton>();
						if(stageButton){
							string stageName = scenesInfoSO.sceneInfos[i].sceneName;
							string stageNumStr = (i + 1).ToString();

							// Passes display name, 1-based label, 0-based index and the clear
							// state read from saveData.stageList at the same index, so stageList
							// needs an entry for every index used.
							stageButton.SetParam(
								stageName, stageNumStr, i,
								saveData.stageList[i].isClear, saveData.stageList[i].clearTime
							);
						}

						buttons.Add(newButton);
					}
				} else {
					for(int i = 0; i <= openStageNum; i++){
						GameObject newButton = Instantiate(stageButtonPanelPrefab);
						newButton.transform.SetParent(stagePanelParentTrans);
						newButton.transform.localRotation = Quaternion.identity;
						newButton.transform.localScale = Vector3.one;

						StageButton stageButton = newButton.GetComponentInChildren<StageButton>();
						if(stageButton){
							string stageName = scenesInfoSO.sceneInfos[i].sceneName;
							string stageNumStr = (i + 1).ToString();

							stageButton.SetParam(
								stageName, stageNumStr, i,
								saveData.stageList[i].isClear, saveData.stageList[i].clearTime
							);
						}

						buttons.Add(newButton);
					}
				}
			} else {
				for(int i = 0; i < stageNum; i++){
					GameObject newButton = Instantiate(stageButtonPanelPrefab);
					newButton.transform.SetParent(stagePanelParentTrans);
					newButton.transform.localRotation = Quaternion.identity;
					newButton.transform.localScale = Vector3.one;

					StageButton stageButton = newButton.GetComponentInChildren<StageButton>();
					if(stageButton){
						string stageTxt = (i + 1).ToString();
						// The number serves as both name and label, shown uncleared with a clear
						// time of 1000.
						stageButton.SetParam(stageTxt, stageTxt, i, false, 1000.0f);
					}

					buttons.Add(newButton);
				}
			}
		}
	}

	/// <summary>
	/// Buttons with a StageButton play their exit animation and are destroyed one second later;
	/// others go at once. The list is cleared immediately, so a rebuild can add new buttons while
	/// old ones are still animating out.
	/// </summary>
	void DestroyAllButtons(){
		foreach(GameObject button in buttons){
			StageButton stageButton = button.GetComponentInChildren<StageButton>();
			if(stageButton){
				stageButton.SetAnimationOut();
				Destroy(button, 1.0f);
			} else {
				Destroy(button);
			}
		}

		buttons.Clear();
	}


	public GameObject[] stageObjs;
	public GameObject[] optionObjs;


	/// <summary>
	/// In option mode only the object groups are toggled and no buttons are built.
	/// </summary>
	public void RebuildButtons(){
		DestroyAllButtons();

		if(menuMode == MENU_MODE.STAGE){

			SetActiveObjs(false, optionObjs);
			SetActiveObjs(true, stageObjs);

			BuildStageButtons();
			ResetImageHeight();
		} else if(menuMode == MENU_MODE.OPTION){

			SetActiveObjs(false, stageObjs);
			SetActiveObjs(true, optionObjs);

		}
	}

	// Debug
	public void RebuildButtonsWithDebug(){
		// Flips the flag, so a second call returns to the progress-based list.
		isDebugAllOpenMode = ! isDebugAllOpenMode;
		Debug.Log("Set to All OpenMode");

		RebuildButtons();
	}

	public void ResetImageHeight(){
		if(stagePanelParentTrans != null){
			RawImage rawImage = stagePanelParentTrans.GetComponent<RawImage>();
			if(rawImage){
				Rect rect = stagePanelParentTrans.GetComponent<RectTransform>().rect;
				Rect uvRect = rawImage.uvRect;

				// Keeps the texture's aspect against the rect, doubled; e.g. UV width 1 on a 400
				// by 800 rect gives height 4. Because Update calls this each frame, the x shift
				// below adds up by 0.004 per frame and scrolls the image sideways.
				uvRect.height = uvRect.width / rect.width * rect.height * 2;

				//x位置調整
				uvRect.x -= 0.004f;

				rawImage.uvRect = uvRect;
			}
		}
	}

	/// <summary>
	/// Rebuilds so the list reflects whatever GetSaveData returns after removal.
	/// </summary>
	public void ResetSaveDataAndMenu(){
		GameParam.RemoveSaveData();
		RebuildButtons();
	}

	/// <summary>
	/// Expects a non-null array with no null entries.
	/// </summary>
	void SetActiveObjs(bool active, GameObject[] objs){
		foreach(GameObject obj in objs){
			obj.SetActive(active);
		}
	}

	/// <summary>
	/// Saves first, while menuMode may still be OPTION, so leaving options persists the changes.
	/// </summary>
	public void SetUpStage(){
		TrySave();

		if(menuMode != MENU_MODE.STAGE){
			menuMode = MENU_MODE.STAGE;
			RebuildButtons();
		}
	}
	public void SetUpOption(){

		if(menuMode != MENU_MODE.OPTION){
			menuMode = MENU_MODE.OPTION;
			RebuildButtons();
		}
	}

	void TrySave(){
		if(menuMode == MENU_MODE.OPTION){	// optionなら
			GameParam.WriteSaveData();
		}
	}

	/// <summary>
	/// Toggles the view; save data is written only when going from options back to stages, and the
	/// menu is always rebuilt.
	/// </summary>
	public void SetUpNext(){
		//stage modeならOptionへ
		if(menuMode == MENU_MODE.STAGE){
			menuMode = MENU_MODE.OPTION;
		} else {
			menuMode = MENU_MODE.STAGE;

			GameParam.WriteSaveData();
		}
		RebuildButtons();
	}
}
