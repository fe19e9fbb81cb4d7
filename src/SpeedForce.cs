/*
 * Grows this object's circle trigger with the speed of the parent body and keeps its sound effect
 * playing while the object is active. At 45 speed with default settings, the radius is 0.65 + (45
 * − 35) × 0.014 = 0.79.
 */
using UnityEngine;

public class SpeedForce : MonoBehaviour {
	private Rigidbody2D player2D;
	private CircleCollider2D myCircleCollider;
	public float baseRadius = 0.65f;
	public float plusRadiusRate = 0.014f;
	public float cutOffSpeed = 35.0f;
	public SE se = SE.PlayerSpd;
	// Use this for initialization
	void Start () {
		player2D = gameObject.GetComponentInParent<Rigidbody2D> ();
		myCircleCollider = gameObject.GetComponent<CircleCollider2D> ();
	}
	
	// Update is called once per frame
	void Update () {
		float r = baseRadius;
		float magnitude = player2D.velocity.magnitude;
		magnitude -= cutOffSpeed; 
		if( magnitude > 0 ) {
			r += magnitude * plusRadiusRate;
		}
		myCircleCollider.radius = r;
		// Runs every frame, and the continuous-play call only starts the sound when it is not
		// already playing.
		SoundManager.Instance.PlaySECountinue (se);
	}
}
