/*
 * Writes the tagged player's speed, multiplied by 10, and the seconds since the level loaded into
 * this Text every frame. It does nothing if either is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedText : MonoBehaviour {
	private Rigidbody2D player2d;
	private Text uiText;
	public string preText = "Speed : ";
	public string postText = " m/s";
	// Use this for initialization
	void Start () {
		player2d = GameObject.FindGameObjectWithTag (GameParam.TAG_PLAYER).GetComponent<Rigidbody2D> ();
		uiText = gameObject.GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (player2d && uiText ) {
			uiText.text = preText + (player2d.velocity.magnitude * 10) + postText;
			uiText.text += "\nTime : " + (Time.timeSinceLevelLoad) + " [sec]";
		}
	}
}
