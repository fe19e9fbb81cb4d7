/*
 * While the player is in the trigger, pushes it along the plate's up axis and damps its sideways
 * velocity. Each frame it also scrolls the plate texture at a rate proportional to force.
 */
using UnityEngine;

public class ForcePlate : MonoBehaviour {
	public float force = 1.0f;
	public float texScaleFactor = 0.25f;
	public float texOffsetFactor = 0.001f;
	public float friction = 0.01f;
	public Renderer forcePlateRenderer;
	private Vector2 texCoodScale;
	private Material plateMat;

	// Use this for initialization
	void Start () {
		if (forcePlateRenderer) {
			plateMat = forcePlateRenderer.material;
		}

		if (plateMat) {
			texCoodScale = transform.localScale;
			// Tiling is the scale times the factor, floored, e.g. an x scale of 8 with factor 0.25
			// tiles twice; only x is held at a minimum of 1.
			texCoodScale = new Vector2 (Mathf.Floor (texCoodScale.x * texScaleFactor)
			                           , Mathf.Floor (texCoodScale.y * texScaleFactor));
			if(texCoodScale.x == 0.0f){
				texCoodScale.x = 1.0f;
			}
			plateMat.mainTextureScale = texCoodScale;
		}
	}

	void LateUpdate () {
		if (plateMat) {
			Vector2 offsetPos = plateMat.mainTextureOffset - new Vector2(0.0f,force*texOffsetFactor);
			// Wrapping keeps the offset in [0, 1), e.g. -0.001 becomes 0.999.
			plateMat.mainTextureOffset = new Vector2(offsetPos.x-Mathf.Floor(offsetPos.x),offsetPos.y-Mathf.Floor(offsetPos.y));
		}
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player") {
		
			Rigidbody2D rbody= collider.gameObject.GetComponent<Rigidbody2D>();
			if(rbody){
				Vector2 velNormal = (Vector2.Dot(rbody.velocity, transform.up)* transform.up);
				// The sideways part shrinks by friction per 60 fps frame, e.g. 0.01 keeps 99% each
				// frame, while the part along up is kept whole.
				Vector2 velEdge = (Vector2.Dot (rbody.velocity, transform.right) * transform.right) *(1.0f-friction*Time.deltaTime*60.0f);
				rbody.velocity = velEdge+velNormal;
				
				rbody.AddForce (transform.transform.up * force*Time.deltaTime*60.0f,ForceMode2D.Force);
			}
		}
	}
}
