/*
 * Destroys the player's rocket when an object tagged as the player touches this beam's trigger.
 */
using UnityEngine;

public class LazerBody : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.tag==GameParam.TAG_PLAYER){
			Player player = coll.gameObject.GetComponent<Player> ();
			if(player){
				player.DestroyRocket();
			}
		}
	}
}
