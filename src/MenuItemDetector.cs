using UnityEngine;

public class MenuItemDetector : MonoBehaviour {
	public CapturePreview capPre;
	// Use this for initialization
	public void Start () {
		if(capPre == null) {
			capPre = GetComponent<CapturePreview>();
		}
		if(capPre == null) {
			this.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
