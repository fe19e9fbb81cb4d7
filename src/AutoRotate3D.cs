/*
 * Turns the object about rotVec in its own local space by RotSpd degrees per frame at 60 fps, so
 * the rate holds at any frame rate.
 */
using UnityEngine;

public class AutoRotate3D : MonoBehaviour {

	public Vector3 rotVec = Vector3.up;
	public float RotSpd = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {	
		this.transform.Rotate(rotVec,RotSpd * Time.deltaTime * 60);
	}
}
