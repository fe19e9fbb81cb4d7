/*
 * Fills the final-results screen from save data with the cleared stage count, the rocket count,
 * the total time and an overall rank. It then reveals the four elements in turn through their
 * animators. Show, Hide and Switch share the isShow and isInvoke flags, so a new reveal cannot
 * start while one is under way.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TotalResult : MonoBehaviour {
	public GameObject mClear;
	public GameObject mRocketNo;
	public GameObject mTime;
	public GameObject mRank;
	public Animator mClearAnim;
	public Animator mRocketNoAnim;
	public Animator mTimeAnim;
	public Animator mRankAnim;
	bool isShow = false;
	bool isInvoke = false;
	string showKeyword = "isShow";
	// Use this for initialization
	void Start () {
		SaveData data = GameParam.GetSaveData();
		if (data != null) {
			int clearedStageNum = 0;
			// The saved maximum plus one is used both as the number of cleared stages and as the
			// loop bound over stage indices 0 to n−1.
			clearedStageNum = data.GetCleardStageMax() + 1;
			if (mClear) {
				Text txt = mClear.GetComponent<Text>();
				if (txt) {
					if (clearedStageNum == data.stageList.Count) {
						txt.text = "Complete!";
					} else {
						txt.text = clearedStageNum.ToString();
					}
				}
			}
			if (mRocketNo) {
				Text txt = mRocketNo.GetComponent<Text>();
				if (txt) {
					// The value displayed is the stored deathNum plus one.
					txt.text = (data.deathNum+1).ToString();
				}
			}
			if (mTime) {
				float totalTime = 0.0f;
				for( int i =0; i < clearedStageNum; i++ ) {
					totalTime += data.GetClearTime(i);
				}
				Text txt = mTime.GetComponent<Text>();
				if (txt) {
					txt.text = totalTime.ToString("F3");
				}
			}
			if (mRank) {
				Text txt = mRank.GetComponent<Text>();
				if (txt) {
					float rankRate = 0.0f;
					int rankCount = 0;
					if( clearedStageNum > 0 ) {
						for( int i = 0; i < clearedStageNum; i++ ){
							// Each ratio is the clear time divided by that stage's S-rank time, so
							// any value of 1.0 or less meets the S time.
							float rankTime = data.GetClearTime(i)
								/ GameParam.getSceneObjects().sceneInfos[i].sRankTime;
							rankRate += rankTime;
							if( rankTime <= 1.0f ) {
								rankCount++;
							}
						}
						
						// The average ratio sets the rank: stages at 0.9 and 1.25 average 1.075,
						// which falls in the A band (at most 1.1).
						rankRate = rankRate / clearedStageNum;

						// EX-S needs the number of stages at or under their S time to equal the
						// full stage list, not just the cleared count.
						if( rankCount == data.stageList.Count ) {
							txt.color = GameParam.GetRankColor(GameParam.PLAY_RANK.S);
							txt.text = "EX-S";
						} else if( rankRate <= 1.0f ) {
							txt.color = GameParam.GetRankColor(GameParam.PLAY_RANK.S);
							txt.text = "S";
						} else if( rankRate <= 1.1f ) {
							txt.color = GameParam.GetRankColor(GameParam.PLAY_RANK.A);
							txt.text = "A";
						} else if( rankRate <= 1.2f ) {
							txt.color = GameParam.GetRankColor(GameParam.PLAY_RANK.B);
							txt.text = "B";
						} else {
							txt.color = GameParam.GetRankColor(GameParam.PLAY_RANK.C);
							txt.text = "C";
						}
					} else {
						txt.color = GameParam.GetRankColor(GameParam.PLAY_RANK.C);
						txt.text = "-";
					}
				}
			}
		} else {
			// Without save data the object is destroyed, but Show still runs for the rest of this
			// frame.
			GameObject.Destroy(gameObject);
		}
		Show ();

	}
	
	// Update is called once per frame
	void Update () {

	}

	void Show() 
	{
		// The first element shows at once and the rest follow at 0.3 s intervals. isInvoke stays
		// set until ShowRank runs, which blocks both Show and Hide in the meantime.
		if (!isShow && !isInvoke) {
			isInvoke = true;
			ShowClear();
			Invoke("ShowRocketNo",0.3f);
			Invoke("ShowTime",0.6f);
			Invoke("ShowRank",0.9f);
		}
	}

	void ShowClear()
	{
		if (mClearAnim) {
			mClearAnim.SetBool(showKeyword,true);
		}
	}

	void ShowRocketNo()
	{
		if (mRocketNoAnim) {
			mRocketNoAnim.SetBool(showKeyword,true);
		}
	}

	void ShowTime()
	{
		if (mTimeAnim) {
			mTimeAnim.SetBool(showKeyword,true);
		}
	}

	void ShowRank()
	{
		if (mRankAnim) {
			mRankAnim.SetBool(showKeyword,true);
		}

		isShow = true;
		isInvoke = false;
	}

	void Hide() 
	{
		if (isShow && !isInvoke ) {
			if (mClearAnim) {
				mClearAnim.SetBool(showKeyword,false);
			}
			if (mRocketNoAnim) {
				mRocketNoAnim.SetBool(showKeyword,false);
			}
			if (mTimeAnim) {
				mTimeAnim.SetBool(showKeyword,false);
			}
			if (mRankAnim) {
				mRankAnim.SetBool(showKeyword,false);
			}
			isShow = false;
		}
	}

	/// <summary>
	/// This acts as a toggle. When hidden, Show starts the reveal and sets isInvoke, so Hide does
	/// nothing. When shown, Show does nothing and Hide hides everything. During a reveal, both
	/// calls do nothing.
	/// </summary>
	public void Switch() 
	{
		Show ();
		Hide ();
	}
}
