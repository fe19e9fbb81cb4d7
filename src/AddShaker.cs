/*
 * On start, passes shakePower once to the first ezPhysics found in the scene, if there is one.
 */
using UnityEngine;

public class AddShaker : MonoBehaviour {
    public float shakePower = 1;

	// Use this for initialization
	void Start () {
        ezPhysics ephy = FindObjectOfType(typeof(ezPhysics)) as ezPhysics;
        if (ephy != null)
        {
            ephy.addShake(shakePower);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    
}
