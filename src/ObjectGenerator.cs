/*
 * Spawns a copy of prefab at this position every intervalTime seconds, optionally facing a random
 * 2D direction; it disables itself if no prefab is set.
 */
using UnityEngine;

public class ObjectGenerator : MonoBehaviour {

	public GameObject prefab;
	public float intervalTime = 1.0f;

	public float curInterval = 0.0f;
	public bool isRandomVec = false;

	// Use this for initialization
	void Start () {
		if(prefab == null){
			this.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		curInterval += Time.deltaTime;

		if(curInterval > intervalTime){
			// Subtracting keeps the leftover time, so frame hitches do not drift the spawn rate.
			curInterval -= intervalTime;

			if(prefab){
				Quaternion quat = transform.rotation;
				if(isRandomVec){
					quat.SetFromToRotation(Vector2.up, Random.insideUnitCircle.normalized);
				}

				Instantiate(prefab, transform.position, quat);
			}
		}
	}
}
