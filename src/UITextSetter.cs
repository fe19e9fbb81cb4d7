/*
 * Shows coins, play time, speed and stage number from GameParam.PlayerInfo and the player's
 * Rigidbody2D on UI Text fields. Each field is optional and is skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextSetter : MonoBehaviour {
	public Rigidbody2D player2Dbody;
	
	public Text coinText;
	public Text timeText;
	public Text speedText;
	public Text stageText;
	
	private int tmpCoin = 0;
	
	// Use this for initialization
	void Start () {
		if(player2Dbody == null){
			player2Dbody = GameObject.FindGameObjectWithTag(GameParam.TAG_PLAYER).GetComponent<Rigidbody2D>();
		}
		
		if(coinText){
			tmpCoin = GameParam.PlayerInfo.coin;
			coinText.text = tmpCoin.ToString();
		}
		
		if(stageText){
			stageText.text = GameParam.PlayerInfo.stageNum.ToString();
		}
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// The coin text is rebuilt only when the cached value differs, which avoids a string
		// allocation every frame.
		if(coinText && tmpCoin != GameParam.PlayerInfo.coin){
			tmpCoin = GameParam.PlayerInfo.coin;
			coinText.text = tmpCoin.ToString();
		}
		if(timeText){
			timeText.text = GameParam.PlayerInfo.playTime.ToString("F3") + " [sec]"; 
		}
		
		if(speedText && player2Dbody){
			// The shown speed is ten times the velocity magnitude. For example, 2.5 displays as
			// "25.0[m/s]".
			speedText.text = (player2Dbody.velocity.magnitude * 10).ToString("F1") + "[m/s]"; 
		}
	}
}
