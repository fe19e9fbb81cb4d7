/*
 * Hazard that destroys the player's rocket on contact and can break itself. It can also bounce a
 * speed-force trigger off its own layer.
 */
using UnityEngine;

public class Spike : MonoBehaviour {
	public GameObject expEffectPrefab;
	public bool isFragileToColliders = false;
	public float speedForceBounce = 0.8f;
	public bool isBreakable = true;
	public bool isReflect = true;
	public SE refrectSound = SE.PlayerRefrect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == GameParam.TAG_PLAYER) {
			Player p = coll.gameObject.GetComponent<Player> ();
			if (p) {
				p.DestroyRocket ();
			}
			// Breaks only when breakable. Objects that are not the player break it only when
			// isFragileToColliders is set.
			if( isBreakable ){
				Break ();
			}
		} else if (isFragileToColliders) {
			Break ();
		}
	}

	public void Break(){
		if( expEffectPrefab ){
			GameObject.Instantiate(expEffectPrefab, transform.position, Quaternion.identity);
		}
		GameObject.Destroy (gameObject);
	}

	void OnTriggerEnter2D(Collider2D other){
		if (isReflect && other.tag == GameParam.TAG_SPEED_FORCE) {
			Transform parent = other.transform.parent;
			CircleCollider2D circle = other.GetComponent<CircleCollider2D> ();
			LayerMask layerMask = 1 << gameObject.layer;
			// A zero-direction cast of the enlarged circle finds a collider on this spike's layer
			// that overlaps it, and supplies a surface normal to reflect against.
			RaycastHit2D hit = Physics2D.CircleCast (other.transform.position, circle.radius +1.0f, Vector2.zero, Mathf.Infinity, layerMask);
			if (hit ) {
				Rigidbody2D p_rb2d = parent.GetComponent<Rigidbody2D> ();
				p_rb2d.velocity *= speedForceBounce;
				// The velocity is first damped, then mirrored about the normal. For v=(10,0),
				// n=(−1,0) and bounce 0.8: v becomes (8,0), the dot product is −8, and v ends at
				// (8,0) − (16,0) = (−8,0).
				p_rb2d.velocity -= Vector2.Dot(p_rb2d.velocity,hit.normal) * hit.normal.normalized * 2.0f;
				SoundManager.Instance.PlaySE (refrectSound);
			}
		}
	}

}
