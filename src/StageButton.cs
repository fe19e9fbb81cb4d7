/*
 * Stage-select button. SetParam fills in the target scene, title, best time and rank, then shrinks
 * the button and holds its animation, starting it after a delay based on the stage number.
 * JumpNextScene loads the target through a FaderCanvas if there is one, and otherwise triggers the
 * "Out" animation of a SceneJumper. SetStageSelected hands the button to a ColliderTest.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour {
	public Text stageTextObj;
	public Text timeTextObj;
	public Text rankTxtObj;
	public bool isPositionRandom = true;
	public float positionXwidth = 30.0f;
	
	public string nextSceneName = string.Empty;
	void Start () {
		if (isPositionRandom) {
			RectTransform myTransform = GetComponent<RectTransform> ();
			if (myTransform) {
				Vector3 newPos = myTransform.position;
				// The horizontal offset is uniform within ±positionXwidth, so the default shifts
				// the button up to 30 units either way.
				newPos.x += positionXwidth * Random.Range (-1.0f, 1.0f);
				myTransform.position = newPos;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void JumpNextScene(){
		FaderCanvas fader = FindObjectOfType<FaderCanvas> ();
		if (fader != null) {
			// The fader path is preferred. The jumper is only a fallback, and if neither exists
			// the call does nothing.
			fader.SetFadeLoad (nextSceneName);
		} else {
			SceneJumper jumper = GameObject.FindObjectOfType<SceneJumper> ();
			if (jumper) {
				jumper.nextScene = nextSceneName;
				Animator anim = jumper.gameObject.GetComponentInChildren<Animator> ();
				if (anim) {
					anim.SetTrigger ("Out");
				}
			}
		}
	}

	public void SetParam (string stageName)
	{
		// Short form: the scene name doubles as the label, the index is 0, the stage counts as not
		// cleared, and the time is unused.
		SetParam (stageName, stageName, 0, false, 1800f);
	}

	public void SetParam (string levelName, string stageText, int num, bool isClear, float time)
	{
		nextSceneName = levelName;
		if (stageTextObj != null) {
			stageTextObj.text = stageText;
		}
		if (timeTextObj != null) {
			if (isClear) {
				timeTextObj.text = time.ToString ("F3");
			} else {
				timeTextObj.text = "--.---";
			}
		}

		if (rankTxtObj != null) {
			string rankStr = "C";
			int textColorIndex = 0;
			if (isClear) {
				SaveData data = GameParam.GetSaveData ();
				ScenesObject sceneObject = GameParam.getSceneObjects ();
				if (data != null && sceneObject != null) {
					// Rank compares the saved clear time with the scene's reference time, both
					// looked up by num. If save data or scene data is missing, the rank text is
					// left unchanged.
					GameParam.PLAY_RANK rank = GameParam.GetPlayRank (data.GetClearTime (num), sceneObject.GetSceneTime (num));
					switch (rank) {
					case GameParam.PLAY_RANK.S:
						rankStr = "S";
						textColorIndex = 0;
						break;
					case GameParam.PLAY_RANK.A:
						rankStr = "A";
						textColorIndex = 1;
						break;
					case GameParam.PLAY_RANK.B:
						rankStr = "B";
						textColorIndex = 2;
						break;
					case GameParam.PLAY_RANK.C:
						rankStr = "C";
						textColorIndex = 3;
						break;
					}
					Color textColor = GameParam.GetRankColor (rank);
					rankTxtObj.color = textColor;
					rankTxtObj.text = rankStr;
				}
			} else {
			}

		
		}
		// The button starts nearly invisible with its animator held. AnimationStart, invoked after
		// num × 0.15 s, releases it, so the button with index 4 appears 0.6 s after the first one.
		transform.localScale = Vector3.one * 0.01f;
		Animator anim = GetComponent<Animator> ();
		if (anim) {
			anim.StartPlayback ();
		}
		Invoke ("AnimationStart", num * 0.15f);
	}

	public void AnimationStartImidiate()
	{
		AnimationStart ();
	}

	void AnimationStart ()
	{
		Animation anim = GetComponent<Animation> ();
		if (anim) {
			anim.Play ();
		}
		Animator animator = GetComponent<Animator> ();
		if (animator) {
			animator.StopPlayback ();
		}
	}

	public void SetAnimationOut() {
		Animator anim = GetComponent<Animator> ();
		if (anim) {
			anim.SetTrigger ("Out");
		}
	}

	public void SetStageSelected(){
		ColliderTest tester = FindObjectOfType<ColliderTest> ();
		if (tester != null) {
			tester.SetStage (this);
		}
	}

}
