using UnityEngine;

public class ObjectSticker : MonoBehaviour {

	public GameObject stickerObject;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LateUpdate(){
		if(stickerObject){
			transform.position = stickerObject.transform.position;
			transform.rotation = stickerObject.transform.rotation;
		}
	}
}
