/*
 * Logs the frame count and deltaTime every three seconds until Space is pressed.
 */
using UnityEngine;
using System.Collections;

public class test : MonoBehaviour {
	
	private bool isSpacePressed = false;

	// Use this for initialization
	void Start () {
		StartCoroutine("DumpLog");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)){
			isSpacePressed = true;
		}
	}
	
	IEnumerator DumpLog(){
		
		bool isLogging = true; 
		while(isLogging){
			// Update notes a Space press on any frame; the loop ends when the coroutine next wakes.
			if(isSpacePressed){
				isLogging = false; 
			}
			Debug.Log("Time = " + Time.frameCount + " dTime =" + Time.deltaTime);
			yield return new WaitForSeconds(3.0f);
		}
	}
}
