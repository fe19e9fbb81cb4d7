/*
 * Keeps a spring-damped camera trailing the target transform, and blends it toward a wide view
 * framed on the "BackFrame" object. Start reads the base orthographic size, works out the wide
 * size from BackFrame's scale, and starts the camera at the goal when one is tagged. FixedUpdate
 * steps a frame counter toward wideViewFrameLength or zero, depending on isWideView. It uses that
 * counter to mix the traced position with BackFrame's position, and the base size with the wide
 * size. The public toggles only flip isWideView, so each transition is eased over later physics
 * steps.
 */
using UnityEngine;

public class TraceCamera : MonoBehaviour {
	public Transform targetTrans;
	
	public float k = 10.0f; 
	public float dump = 0.9f;
	public Vector3 spd = Vector3.zero;
	public Vector3 acc = Vector3.zero;
	public Vector3 pos = Vector3.zero;
	public float pow = 1.0f;
	
	
	private bool isEnabledTrace = false;
	
	public GameObject backFrameObj;
	private Vector3 shiftPos = Vector3.back * 10.0f;
	
	private int wideViewFrame = 0;
	public int wideViewFrameLength = 40;
	public bool isWideView = false;
	public Vector2 wideViewScale = new Vector2(15f,5f);
	
	private float cameraSizeBase;
	private float cameraSizeWide;
	
	void Start () {
		backFrameObj = GameObject.Find("BackFrame");
		cameraSizeBase = Camera.main.orthographicSize;
		if(backFrameObj != null){
			// The wide size is the larger of the two scaled extents, so both axes of BackFrame
			// fit. For example, scale (2, 4) with wideViewScale (15, 5) gives max(30, 20) = 30.
			float tmpSizeV = backFrameObj.transform.localScale.x * wideViewScale.x;
			float tmpSizeH = backFrameObj.transform.localScale.y * wideViewScale.y;
			cameraSizeWide = Mathf.Max(tmpSizeV, tmpSizeH);
			
		}
		
		
		if(targetTrans){
			pos = targetTrans.position;	
			
		}
		
		// With a goal present, the camera starts at the goal and waits 0.5 s before following the
		// target, so the goal is briefly on screen.
		GameObject goalObj = GameObject.FindGameObjectWithTag(GameParam.TAG_GOAL);
		if(goalObj){
			transform.position = goalObj.transform.position + shiftPos;
			pos = goalObj.transform.position + shiftPos;
			Invoke("EnableTrace", 0.5f);
		}
		else{
			EnableTrace();	
		}
	}
	
	void FixedUpdate () {
		if(isWideView){
			wideViewFrame++;	
			if(wideViewFrame > wideViewFrameLength){
				wideViewFrame = wideViewFrameLength;	
			}
		
		}
		else{
			wideViewFrame--;	
			if(wideViewFrame < 0){
				wideViewFrame = 0;
			}
		}
		
		Vector3 posBase = transform.position;
		if(isEnabledTrace && targetTrans){
		
			// Spring step: acceleration comes from the offset to the target, scaled by k and
			// deltaTime. Velocity loses a dump*deltaTime fraction each step, and the position adds
			// the velocity without a deltaTime factor.
			acc -= k*Time.deltaTime*(pos - targetTrans.position);
			spd += acc;
			spd -= dump*Time.deltaTime * spd;
			pos += spd;
			acc = Vector3.zero;
			
			posBase = pos + shiftPos;
		}
		
		
		
		if(backFrameObj != null){
			// The blend factor runs from 0 to 1. For example, frame 20 of 40 gives t = 0.5, which
			// sets the camera halfway to BackFrame and the size to the mean of the base and wide
			// sizes.
			float t = (float)wideViewFrame/wideViewFrameLength;
		
			transform.position = posBase * (1f-t) + backFrameObj.transform.position * t;
			// Depth comes only from the traced position, so blending toward BackFrame never
			// changes the camera's z.
			transform.position = new Vector3(transform.position.x, transform.position.y, posBase.z);
			
			if(Camera.main != null){
				Camera.main.orthographicSize = cameraSizeBase * (1f-t) + cameraSizeWide * t;
			}
		}
	}
	
	private void EnableTrace(){
		isEnabledTrace = true;	
	}
	
	public void EnableTransWideViewMode(){
		isWideView = true;	
	}
	
	public void DisableTransWideViewMode(){
		isWideView = false;	
	}
	
	public void SwitchWideView(){
		isWideView = !isWideView;	
	}
	
	/// <summary>
	/// Jumps straight to the full wide view. The frame counter is set to full as well, so
	/// FixedUpdate holds that view.
	/// </summary>
	public void ForeceSwitchWideView(){
		if(backFrameObj != null){
			transform.position = backFrameObj.transform.position;	
			Camera.main.orthographicSize = cameraSizeWide;
			wideViewFrame = wideViewFrameLength;
		}
		isWideView = true;
	}
	
	public void ReculCameraSize(Vector2 scaleV2){
		if(backFrameObj != null){
			float tmpSizeV = backFrameObj.transform.localScale.x * scaleV2.x;
			float tmpSizeH = backFrameObj.transform.localScale.y * scaleV2.y;
			cameraSizeWide = Mathf.Max(tmpSizeV, tmpSizeH);			
		}
	}
}
