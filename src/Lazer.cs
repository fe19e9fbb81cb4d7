/*
 * Draws a beam from this object along its right axis that stops at the nearest hit, with a
 * flickering width and an impact effect at that point. When disabled, it shows a small pulsing end
 * sprite instead. Start finds the parts and sets their layering; Update casts again and resizes
 * every frame.
 */
using UnityEngine;

public class Lazer : MonoBehaviour
{
	public GameObject LazerRootObj;
	public GameObject LazerBodyObj;
	public GameObject EffectExpObj;
	Vector3 rootScale = Vector3.one * 1;
	public float lazerSize = 1;
	public int initialFrame = 20;
	public int bodyFrame = 60;
	public int endFrame = 10;
	int curFrame = 0;
	public float lazerLong=100;
	public float sizeWide=0.2f;
	public Sprite lazerEndSprite;
	public Sprite lazerBodySprite;
	public LayerMask layerMask=-1;
	public bool isLazerEnable = true;
	void Start ()
	{
		if (!LazerRootObj)
			LazerRootObj = transform.FindChild ("TamaLazerRoot").gameObject;
		if (!LazerBodyObj)
			LazerBodyObj = transform.FindChild ("TamaLazerBody").gameObject;
		if (!EffectExpObj)
			EffectExpObj = transform.FindChild ("EffectExp").gameObject;

		// Zero scale hides the beam until the first Update sets its size.
		transform.localScale = Vector3.zero;
		if (EffectExpObj)
			EffectExpObj.SetActive (false);
		
		SpriteRenderer rendereTmp;
		// One random offset from 0 to 9 is added to all three renderers, so the parts keep their
		// order relative to each other.
		int randomOffset = Random.Range(0, 10);
		if (LazerBodyObj) {		
			rendereTmp = LazerBodyObj.GetComponent<SpriteRenderer> ();
			if(rendereTmp){
				rendereTmp.sortingOrder+=randomOffset;
			}
		}
		if (LazerRootObj) {		
			rendereTmp = LazerRootObj.GetComponent<SpriteRenderer> ();
			if(rendereTmp){	
				rendereTmp.sortingOrder+=randomOffset;
			}
		}
		if (EffectExpObj) {		
			rendereTmp = EffectExpObj.GetComponent<SpriteRenderer> ();
			if(rendereTmp){	
				rendereTmp.sortingOrder+=randomOffset;
			}
		}

		// レイヤーマスク設定
		// 「Raycast無効」と「レーザー」以外の設定に変更
		layerMask = ~((1 << LayerMask.NameToLayer("Ignore Raycast"))
		              + (1 << LayerMask.NameToLayer("Lazer")));
	}

	public void Update ()
	{
		curFrame++;

		// Cycles 0, 1, 2 on successive frames, and the width grows by sizeWide per step.
		var animVal = curFrame % 3;
		if (isLazerEnable) {
			transform.localScale=new Vector3(1.0f,  lazerSize+(sizeWide*animVal));
			Vector2 vec=transform.right*lazerLong;
			float distance=lazerLong;
			bool isHit=false;
			Vector2 hitPoint=Vector2.zero;
			RaycastHit2D[] hits = Physics2D.RaycastAll(	
				new Vector2(transform.position.x, transform.position.y)
			, vec, lazerLong,layerMask);
			foreach(var hit in hits)
			{
				// Hits within 0.2 units and objects tagged BlackHole are skipped; the nearest
				// remaining hit sets the beam length.
				if(hit.distance < distance && hit.distance > 0.2f && hit.transform.tag != "BlackHole")
				{
					hitPoint=hit.point;
					distance=Vector2.Distance(hitPoint,new Vector2(transform.position.x, transform.position.y));
					isHit=true;
				}
			}

			if (LazerBodyObj) {
				if (lazerBodySprite) {
					LazerBodyObj.GetComponent<SpriteRenderer> ().sprite = lazerBodySprite;
				}
				// Scaling by pixelsPerUnit over the drawn sprite's pixel width makes it span the
				// distance in world units, e.g. 64 px at 100 ppu over 5 units gives 7.8125.
				Sprite bodySprite = LazerBodyObj.GetComponent<SpriteRenderer> ().sprite;
				if (bodySprite) {
					LazerBodyObj.transform.localScale = new Vector3 (distance * (bodySprite.pixelsPerUnit / bodySprite.rect.width), 1.0f);
				}
			}
			
			if (LazerRootObj) {
				LazerRootObj.transform.localScale = new Vector3(rootScale.x*lazerSize,1.0f);
			}
			
			if (EffectExpObj) {
				if(isHit){
					EffectExpObj.SetActive (true);
					EffectExpObj.transform.position=hitPoint;
					EffectExpObj.transform.localScale=new Vector3(lazerSize*2,2.0f);
				}else{
					EffectExpObj.SetActive(false);
				}
			}
		}else{
			transform.localScale=Vector3.one;
			
			if (LazerBodyObj) {
				if (lazerEndSprite) {
					LazerBodyObj.GetComponent<SpriteRenderer> ().sprite = lazerEndSprite;
				}
				LazerBodyObj.transform.localScale = Vector3.one*((lazerSize*0.5f)+(sizeWide*animVal));
			}
			
			if (LazerRootObj) {
				LazerRootObj.transform.localScale = Vector3.one*((lazerSize*0.5f)+(sizeWide*animVal));
			}
			
			if (EffectExpObj) {
				EffectExpObj.SetActive(false);
			}
		}
	}
}
