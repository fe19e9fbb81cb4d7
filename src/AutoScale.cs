/*
 * Pulses the local scale back and forth between startScale and endScale on a sine wave with period
 * cycleTime. With noRepeat set, it freezes at the pose reached at noRepeatTime. With
 * isScaleParentAspect set, Start first divides each scale's offset from one by the parent's scale.
 */
using UnityEngine;

public class AutoScale : MonoBehaviour {

	public float curCycleTime;
	public bool noRepeat = false;
	public bool isScaleParentAspect = false;
	public Vector3 startScale = Vector3.one;
	public Vector3 endScale = Vector3.one * 1.2f;
	public float cycleTime = 1.0f;
	public float noRepeatTime = 1.0f;

	// Use this for initialization
	void Start () {
		if(isScaleParentAspect == true)
		{
			if(this.transform.parent != null)
			{
				Vector3 parentScale = this.transform.parent.localScale;
				parentScale = new Vector3(1.0f / parentScale.x,1.0f / parentScale.y,1.0f / parentScale.z);
				Vector3 revAspectNum = Vector3.one - startScale;
				revAspectNum.Scale(parentScale);
				// Example: a startScale of 1.2 with a parent scale of 2 gives an offset of -0.2,
				// which becomes -0.1, so startScale becomes 1.1.
				startScale = Vector3.one - revAspectNum;
				
				revAspectNum = Vector3.one - endScale;
				revAspectNum.Scale(parentScale);
				endScale = Vector3.one - revAspectNum;

			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		curCycleTime += Time.deltaTime;
		float tmpTime = curCycleTime;
		// Clamping curCycleTime also stops it from growing, so the scale stays fixed from then on.
		if(noRepeat == true && curCycleTime > noRepeatTime)
			curCycleTime = noRepeatTime;
		// per is 0 at time 0, since sin(-π/2) is -1, and 1 at half a cycle. So the scale starts at
		// endScale, reaches startScale at cycleTime/2 and is back at endScale at cycleTime.
		float per = 0.5f * Mathf.Sin((curCycleTime / cycleTime * 2.0f - 0.5f) * 3.141592f) + 0.5f;
		this.transform.localScale = per * startScale + (1.0f - per) * endScale;
	}
}
