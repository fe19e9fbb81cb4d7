/*
 * Makes a boost flame flicker by setting its scale each late frame to a random 0.5 to 1.3 times
 * its starting scale while the parent Rocket's boost is on, and to zero when it is off. In demo
 * mode it always flickers and needs no Rocket.
 */
using UnityEngine;

public class BoostSprite : MonoBehaviour {


	public Rocket myRocket;
	private Vector3 baseScale = Vector3.one;

	private float tmpScale;
	public bool isDemo = false; // デモなら親のrocketを非参照にする

	// Use this for initialization
	void Start()
	{

		if(myRocket == null)
			myRocket = GetComponentInParent<Rocket>();
		// Outside demo mode a Rocket is required, so without one the object removes itself.
		if(myRocket == null && isDemo == false)
			Object.Destroy(this.gameObject);
		baseScale = this.transform.localScale;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		float scaleSpd = 0;
		if(isDemo == true || myRocket.isEnableBoost == true)
			scaleSpd = 1 + Random.Range(-0.5f,0.3f);
		this.transform.localScale = baseScale * scaleSpd;
	}
}
