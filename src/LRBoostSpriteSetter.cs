/*
 * Mirrors a UI element horizontally by the saved left-right setting: 0 flips it, and any other
 * value shows it as authored.
 */
using UnityEngine;

public class LRBoostSpriteSetter : MonoBehaviour {
	RectTransform rectT;
	public float reviseBaseXScale = 1.0f;
	// Use this for initialization
	void Start () {
		ApplyRevise ();
	}
	
	public void ApplyRevise(){
		SaveData saveData = GameParam.GetSaveData();
		// The base x scale is captured only on the first call, so later calls set the sign from it
		// rather than flipping the current scale again.
		if (rectT == null) {
			rectT = GetComponent<RectTransform> ();
			if (rectT) {
				reviseBaseXScale = rectT.localScale.x;
			}
		}
		if (saveData != null) {
			if (saveData.lrReversal == 0) {
				rectT.localScale = new Vector3 (-reviseBaseXScale, rectT.localScale.y, rectT.localScale.z);
			} else {
				rectT.localScale = new Vector3 (reviseBaseXScale, rectT.localScale.y, rectT.localScale.z);
			}
		}
	}
}
