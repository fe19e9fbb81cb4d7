/*
 * Is collected when the player collides with it, or when a trigger tagged as player or speed force
 * enters it. It then spawns an optional effect, adds coinAddNum to the coin count in GameParam and
 * destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	public GameObject coinEffectPrefab;

	public int coinAddNum = 1;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == GameParam.TAG_PLAYER)
		{
			if (coinEffectPrefab)
				Instantiate (coinEffectPrefab, transform.position, Quaternion.identity);


		
			AddCoin(coinAddNum);
			Object.Destroy (this.gameObject);
		}
	}

	private void AddCoin(int addNum)
	{
		GameParam.PlayerInfo.coin += addNum;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		
		if(other.tag == GameParam.TAG_SPEED_FORCE ||  
		   other.tag == GameParam.TAG_PLAYER)
		{
			if (coinEffectPrefab)
				Instantiate (coinEffectPrefab, transform.position, Quaternion.identity);
			
			AddCoin(coinAddNum);
			Object.Destroy (this.gameObject);
		}
	}
	  
}
