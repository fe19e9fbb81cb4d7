/*
 * Destroys its object once lifeTime seconds of scaled time have passed, first spawning deathPrefab
 * at the same position and rotation if one is set.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
    

    float lifeTImeNow = 0;
    public GameObject deathPrefab;
    public float lifeTime = 5;

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        lifeTImeNow += Time.deltaTime;
        if(lifeTImeNow>lifeTime)
        {
            if (deathPrefab != null) {
                Instantiate(deathPrefab,transform.position , transform.rotation);
            }

            Destroy(gameObject);
        }
	}
}
