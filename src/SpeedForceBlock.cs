/*
 * When a speed-force trigger touches this block, it scales the parent body's velocity by
 * speedForceDump, spawns an optional effect and destroys the block.
 */
using UnityEngine;

public class SpeedForceBlock : MonoBehaviour {
	public GameObject expPrefab;
	public float speedForceDump = 0.9f;

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == GameParam.TAG_SPEED_FORCE) {
			Transform parent = other.transform.parent;
			if (parent) {
				parent.GetComponent<Rigidbody2D> ().velocity *= speedForceDump;
				if (expPrefab) {
					GameObject.Instantiate (expPrefab, transform.position, Quaternion.identity);
				}
				GameObject.Destroy (gameObject);
			}
		}
	}

}
