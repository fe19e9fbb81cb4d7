/*
 * Swings elevateObj between pos0 and pos1 on a sine wave, starting at phase startTime. Without
 * both end points the whole object is removed.
 */
using UnityEngine;

public class Elevate : MonoBehaviour
{

	public Transform pos0;
	public Transform pos1;
	public float elevateTime = 2f;
	public GameObject elevateObj;
	public float elevateScale = 1f;
	public float startTime = 0;
	private float pTime;
	// Use this for initialization
	void Start ()
	{
		pTime = startTime;
		if (pos0 == null || pos1 == null) {
			Object.Destroy (this.gameObject);
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		pTime += Time.deltaTime;
		// At phase 0 the object sits halfway; a full round trip takes 2π/elevateScale seconds,
		// about 6.3 seconds at the default.
		Vector3 pos = pos0.position + (pos1.position - pos0.position) * (Mathf.Sin (pTime * elevateScale) + 1) * 0.5f;
		if (elevateObj) {
			elevateObj.transform.position = pos;
		}
	}
}
