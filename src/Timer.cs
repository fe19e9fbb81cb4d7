using UnityEngine;

public class Timer : MonoBehaviour {
	private float time;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void FixedUpdate () {
		if (GameParam.playState == GameParam.PLAY_STATE.PLAY) {
			time += Time.deltaTime;
			GameParam.PlayerInfo.playTime = time;
		}
	}
	
	public void AddTime(float addTime) {
		time += addTime;
	}
}
