/*
 * Spins the object about its Z axis by RotSpd degrees per frame at 60 fps, optionally starting
 * from a random angle.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{

	public bool isRandomStart;
	public bool isRandomEveryFrame;
	public float RotSpd = 1;

	// Use this for initialization
	void Start ()
	{
		if(isRandomStart)
			this.transform.Rotate(Vector3.forward,Random.Range(0f,360f));
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Random.value scales each frame's step by a factor from 0 to 1, so the average speed is
		// about half of RotSpd.
		if(isRandomEveryFrame)
			this.transform.Rotate(Vector3.forward, RotSpd * Time.deltaTime * 60 * Random.value);
		else
			this.transform.Rotate(Vector3.forward,RotSpd * Time.deltaTime * 60);
	}
}
