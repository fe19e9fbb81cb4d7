using UnityEngine;

public class SpriteColorSync : MonoBehaviour {
	public SpriteRenderer baseSpriteRenderer;
	private SpriteRenderer mySpriteRenderer;
	// Use this for initialization
	void Start () {
		if (baseSpriteRenderer == null) {
			this.enabled = false;
		}
		mySpriteRenderer = GetComponent<SpriteRenderer> ();
		if (mySpriteRenderer == null) {
			this.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		mySpriteRenderer.color = baseSpriteRenderer.color;
	}
}
