/*
 * Pulls the player toward this object's center while it stays in the trigger, with the pull weaker
 * at greater distance. It also doubles an attached rotator's speed while the player is inside.
 * OnTriggerStay2D raises a flag, and FixedUpdate compares it with the previous physics step's value
 * to detect entry and exit.
 */
using UnityEngine;

public class ForceField : MonoBehaviour {
	public float radius;
	public float gravity = 10.0f;
	public AutoRotate rotate;
	private bool isPlayerIn;
	private bool isPlayerIn2;
	private float oriRotSpd;
	// Use this for initialization
	void Start () {
		// Zero means derive the radius: the collider radius times the larger world scale axis,
		// e.g. 0.5 at scale (3, 2) gives 1.5.
		if (radius == 0.0f) {
			radius =GetComponent<CircleCollider2D> ().radius;
			if (transform.lossyScale.x > transform.lossyScale.y) {
				radius *= transform.lossyScale.x;
			} else {
				radius *= transform.lossyScale.y;
			}
		}

		if (rotate) {
			oriRotSpd = rotate.RotSpd;
		}
	}
	
	// Runs once per physics step, so the flag from the last step's OnTriggerStay2D is always there
	void FixedUpdate () {
		if (rotate) {
			if (isPlayerIn && !isPlayerIn2) {
				rotate.RotSpd = oriRotSpd * 2.0f;
			} else if (!isPlayerIn && isPlayerIn2) {
				rotate.RotSpd = oriRotSpd;
			}
		}

		isPlayerIn2 = isPlayerIn;
		isPlayerIn = false;
	}
	void OnTriggerStay2D(Collider2D col2D){
		if (col2D.tag == "Player") {
			Vector2 dir = GetComponent<Rigidbody2D> ().position - col2D.GetComponent<Rigidbody2D> ().position;
			// Strength falls linearly toward zero at the radius: distance 1, radius 2 and gravity
			// 10 give 5, applied per 60 fps frame through the deltaTime*60 factor.
			float rate = (1.0f - dir.magnitude/radius) * gravity;
			dir.Normalize ();
			col2D.GetComponent<Rigidbody2D> ().AddForce (dir*rate*Time.deltaTime*60.0f);
			
			Player player=col2D.GetComponent<Player> ();
			if(player){
				player.SetGravityEffect();
			}

			isPlayerIn = true;
		}
	}
}
