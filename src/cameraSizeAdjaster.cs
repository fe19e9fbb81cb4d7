/*
 * Splits the screen vertically around a strip whose height is 50/360 of the screen width. The
 * strip is sized as a banner-sized band in viewport units, and it is recalculated every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class cameraSizeAdjaster : MonoBehaviour {
	
	// Use this for initialization
	int width  = 360;
	int height = 50;
	
	public float heightPx; // in pixel
	
	private Camera mCam;
	
	public bool isBottomFiller;
	
	void Start () 
	{
		mCam = GetComponent<Camera>();
		
		Rect r = mCam.rect;
		
		
		heightPx = height;
		// For example, width 720 gives a strip 100 px tall, and at height 1280 that is 0.078 of
		// the viewport.
		heightPx = Screen.width * (float)height / width;
		if(isBottomFiller){
			r.yMax = heightPx / Screen.height;
			// The bottom filler camera persists across scene loads, while the main camera sits
			// above the strip.
			DontDestroyOnLoad(gameObject);
		}
		else{
			r.yMin = heightPx / Screen.height;
		}
		mCam.rect = r;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Rect r = mCam.rect;
		heightPx = Screen.width * (float)height / width;
		if(isBottomFiller){
			r.yMax = heightPx / Screen.height;
			DontDestroyOnLoad(gameObject);
		}
		else{
			r.yMin = heightPx / Screen.height;
		}
		mCam.rect = r;
	}
}
