/*
 * Moves elevateObj between pos0 and pos1 while the player stands in this trigger and returns it
 * when the player leaves, using a 0–1 progress value that also drives every listed RotParam and
 * SizeParam. If either end point is missing, the object is destroyed in Start.
 */
using UnityEngine;

public class SwitchElevate : MonoBehaviour {
	public float elevateTimeOffTo0 = 2.0f;
	public float elevateTimeOnTo1 = 2.0f;
	public bool isPlayerOn = false;
	public Transform pos0;
	public Transform pos1;
	public GameObject elevateObj;
	public bool isSinCurve = false;
	public RotParam[] rotParams;
	public SizeParam[] sizeParams;
	private int playerMissingCount = 0;
	public float pPosScale = 1.0f;
	// Use this for initialization
	void Start () {
		if (pos0 == null || pos1 == null) {
			GameObject.Destroy(gameObject);
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Trigger enter and stay reset this counter. If more than two frames pass without contact,
		// the player counts as gone even when no exit event arrived.
		playerMissingCount++;
		if (playerMissingCount > 2) {
			isPlayerOn = false;
		}
		if( isPlayerOn ){
			// Progress rises by one unit per elevateTimeOnTo1 seconds, so the default needs 2 s to
			// reach pos1 and 2 s to fall back.
			pPosScale += Time.deltaTime / elevateTimeOnTo1;
			if( pPosScale > 1.0f ){
				pPosScale = 1.0f;
			}
		}else {
			pPosScale -= Time.deltaTime / elevateTimeOffTo0;
			if( pPosScale < 0.0f ){
				pPosScale = 0.0f;
			}
		}
		float f = pPosScale;
		if (isSinCurve) {
			// Cosine easing makes the motion slow at both ends: a progress of 0.25 gives (1 −
			// 0.707) / 2 ≈ 0.146, and 0.5 stays 0.5.
			f = ( 1.0f - Mathf.Cos( f * Mathf.PI) ) * 0.5f;
		}

		Vector3 p = pos0.position + ( pos1.position - pos0.position ) * f;
		if (elevateObj) {
			elevateObj.transform.position = p;
		}
		// Rotation and size receive the raw progress, not the eased one.
		foreach (RotParam rot in rotParams) {
			rot.rotParam = pPosScale;
		}
		foreach (SizeParam size in sizeParams) {
			size.sizeParam = pPosScale;
		}
	}
	public void OnTriggerEnter2D( Collider2D other) {
		if( other.gameObject.tag == "Player"){
			playerMissingCount = 0;
			isPlayerOn = true;
		}
	}
	public void OnTriggerStay2D( Collider2D other) {
		if( other.gameObject.tag == "Player"){
			playerMissingCount = 0;
			isPlayerOn = true;
		}
	}
	public void OnTriggerExit2D( Collider2D other) {
		if( other.gameObject.tag == "Player"){
			isPlayerOn = false;
		}
	}

}
