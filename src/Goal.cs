/*
 * Ends the stage when the player enters the trigger. It switches PLAY to RESULT, records the clear
 * time in the save data and logs an analytics event. It then deactivates the player with an effect
 * and either shows the finish UI or moves to the next scene after a second.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
	public GameObject finishEffect;
	public GameObject finishUI;
	private bool isFinished = false;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == GameParam.TAG_PLAYER) {
			Finish (other.gameObject);
		}
	}
	void Finish(GameObject player){
		if (GameParam.playState == GameParam.PLAY_STATE.PLAY) {
			GameParam.playState = GameParam.PLAY_STATE.RESULT;
		}

		bool isfirst=true;
		string logEvName_="Stage";
		SaveData sdata=GameParam.GetSaveData();
		if(sdata!=null){
			ScenesObject scenesObject=GameParam.getSceneObjects();
			int scenenum=scenesObject.GetSceneNo(Application.loadedLevelName);
			// Read before SetClear, so it reflects the state before this run; a false result adds
			// the "first" suffix, e.g. scene index 0 logs Stage1Clearfirst.
			isfirst=sdata.GetIsCleared(scenenum);
			sdata.SetClear(scenenum,GameParam.PlayerInfo.playTime);
			GameParam.WriteSaveData();
			logEvName_+=(scenenum+1).ToString()+"Clear";
			if(!isfirst){logEvName_+="first";}
		}
		GoogleAnalytics.Instance.Log(logEvName_);
		if (player) {
			player.SetActive(false);
			if (finishEffect) {
				Instantiate(finishEffect, player.transform.position, Quaternion.identity);
			}
		}
		if (finishUI && isFinished == false) {
			isFinished = true;
			Instantiate(finishUI);
			GameObject o=GameObject.Find ("ControlButtons");
			if(o){
				o.SetActive(false);
			}
			GameObject startUI=GameObject.Find("StartUI");
			if(startUI!=null){
				Destroy(startUI);
			}
		}
		else {
			// Invoke finds the method by name, so renaming GoNextScene breaks this call.
			Invoke ("GoNextScene", 1.0f);
		}
	}
	public void Retry(){
		
		GameObject player = GameObject.FindGameObjectWithTag (GameParam.TAG_PLAYER);
		
		if (player) {
			Player playerController=player.gameObject.GetComponent<Player> ();
			if(playerController){
				playerController.DestroyRocket();
			}
		}
	}

	void GoNextScene () {
		GameParam.GoNextScene ();
	}
}
