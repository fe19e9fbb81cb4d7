/*
 * Scrolls this renderer's texture by the frame-to-frame movement of a camera, giving a parallax
 * background.
 */
using UnityEngine;

public class bgScroller : MonoBehaviour {
	public GameObject scrollBaseCamera;
	
	private Vector3 postPos;
	private Vector3 curPos;
	public float scrollTransRate = 0.01f;
	public float baseScale = 1.0f;
	
	private Material curMaterial;
	// Use this for initialization
	void Start () {
		if(scrollBaseCamera == null){
			scrollBaseCamera = Camera.main.gameObject;
		}
		if(scrollBaseCamera != null){
			postPos = scrollBaseCamera.transform.position;
		}
		
		// Accessing material makes a per-renderer instance, so the tiling and offset changes
		// affect only this object.
		curMaterial = GetComponent<Renderer>().material;
		if(curMaterial != null){
			
			curMaterial.mainTextureScale *= baseScale;
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(scrollBaseCamera != null){
			curPos = scrollBaseCamera.transform.position;
			Vector3 diff = (curPos - postPos);
			Vector2 transDiffV2 = new Vector2(diff.x, diff.y);
			
			// A camera move of (3, -1) at rate 0.01 shifts the offset by (0.03, -0.01).
			curMaterial.mainTextureOffset += transDiffV2 * scrollTransRate;
			postPos = curPos;
		}
	
	}
}
