/*
 * Logs the frame count and deltaTime every three seconds until Space is pressed.
 */
using UnityEngine;
using System.Collections;

public class test : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine("DumpLog");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator DumpLog(){
		
		bool tmp = true; 
		while(tmp){
			// Input is read only on the frame the coroutine wakes, so Space must be pressed on
			// that exact frame to end the loop.
			if(Input.GetKeyDown(KeyCode.Space)){
				tmp = false; 
			}
			Debug.Log("Time = " + Time.frameCount + " dTime =" + Time.deltaTime);
			yield return new WaitForSeconds(3.0f);
		}
	}
}
