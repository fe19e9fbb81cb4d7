/*
 * Moves straight toward the player at enemySpd units per second and moves an eye child
 * eyeMoveRadius toward the player. While no player object is known, it searches for one every
 * frame and centres the eye.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public GameObject playerObject;
	public GameObject eyeObject;
	public float enemySpd = 0.1f;
	public float eyeMoveRadius = 0.3f;
	// Use this for initialization
	void Start () {
		if (playerObject == null) {
			Player player = GameObject.FindObjectOfType<Player> ();
			if(player != null)
			{
				playerObject = player.gameObject;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (playerObject != null) {
			Vector3 dVec = playerObject.transform.position - transform.position;
			dVec.Normalize ();
			transform.position += dVec * enemySpd * Time.deltaTime;
			if (eyeObject != null) {
				eyeObject.transform.localPosition = dVec * eyeMoveRadius;
			}
		} else {
			Player player = GameObject.FindObjectOfType<Player> ();
			if (player != null) {
				playerObject = player.gameObject;
			}
			if (eyeObject != null) {
				eyeObject.transform.localPosition = Vector3.zero;
			}
		}
	}
}
