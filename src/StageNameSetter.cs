/*
 * Fills this Text with one result-screen value chosen by uiText: stage number, play time, best
 * time or rank, computed once in Start. The STAGE and RANK modes also write the stage number and
 * rank into GameParam.PlayerInfo for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class StageNameSetter : MonoBehaviour {
	public enum UI_TEXT{
		STAGE,
		TIME,
		RANK,
		BEST_TIME,
		NONE
	};
	public UI_TEXT uiText;
	public Color[] rankColors;
	public Color secondColor = new Color(0.8f,0.1f,0.1f,0.9f);
	// Use this for initialization
	void Start () {
		if (uiText == UI_TEXT.STAGE) {
			string txt = "STAGE: ";
			ScenesObject obj = GameParam.getSceneObjects ();

			if (obj != null) {
				// Scene indices start at 0 and the display starts at 1. If there is no scene data,
				// the raw level name is shown and the stage number is not stored.
				int sceneNo = obj.GetSceneNo (Application.loadedLevelName) + 1;
				txt += sceneNo.ToString ();
				GameParam.PlayerInfo.stageNum = sceneNo;
			} else {
				txt += Application.loadedLevelName;
			}

			GetComponent<Text> ().text = txt;
		} else if (uiText == UI_TEXT.TIME) {
			string txt = "TIME: ";
			txt += GameParam.PlayerInfo.playTime.ToString ("F3");
			txt += " [sec]\nRANK:";
			GetComponent<Text> ().text = txt;
		} else if (uiText == UI_TEXT.BEST_TIME) {
			string txt = "BEST: ";
			SaveData data = GameParam.GetSaveData();
			ScenesObject obj = GameParam.getSceneObjects ();
			if (data != null && obj != null) {
				// Unlike STAGE, this uses the zero-based index, because GetClearTime takes the
				// index itself.
				int sceneNo = obj.GetSceneNo (Application.loadedLevelName);
				float time = data.GetClearTime (sceneNo);
				// The saved best is shown only when it is strictly faster than this run. An equal
				// or slower saved time, for example a best just replaced by this run, shows "New
				// Record!!" in secondColor.
				if (time < GameParam.PlayerInfo.playTime) {
					txt += time.ToString ("F3") + " [sec]";
				} else {
					txt = "New Record!!";
					GetComponent<Text> ().color = secondColor;
				}
			}
			GetComponent<Text> ().text = txt;
		}
		else if (uiText == UI_TEXT.RANK) {
			// "S" stays as the text only if the scene data lookup fails, and in that case nothing
			// is written because the Text is only set inside the block.
			string rank = "S";
			int textColorIndex = 0;
			ScenesObject sceneObject = GameParam.getSceneObjects ();
			if (sceneObject != null) {
				GameParam.PLAY_RANK playRank = GameParam.GetPlayRank (GameParam.PlayerInfo.playTime, sceneObject.GetSceneTime (Application.loadedLevelName));
				GameParam.PlayerInfo.rank = playRank;
				switch( playRank ) {
				case GameParam.PLAY_RANK.S:
					rank = "S";
					textColorIndex = 0;
					break;
				case GameParam.PLAY_RANK.A:
					rank = "A";
					textColorIndex = 1;
					break;
				case GameParam.PLAY_RANK.B:
					rank = "B";
					textColorIndex = 2;
					break;
				case GameParam.PLAY_RANK.C:
					rank = "C";
					textColorIndex = 3;
					break;
				}
				Text txt = GetComponent<Text> ();
				if (txt) {
					txt.text = rank;
					Color textColor = txt.color;
					if (rankColors != null && rankColors.Length > 0) {
						// With fewer colours than ranks, the last colour is reused: with 3
						// colours, rank C (index 3) takes colour 2.
						if (rankColors.Length <= textColorIndex) {
							textColorIndex = rankColors.Length - 1;
						}
						textColor = rankColors [textColorIndex];
					}
					txt.color = textColor;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
