/*
 * Breaks any breakable Spike that enters this trigger, and collects any laser attachment Item that enters
 * it as though it had been picked up.
 */
using UnityEngine;

public class BombMainWave : MonoBehaviour {

	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		Spike spikeSc = other.GetComponent<Spike>();
		if(spikeSc != null)
		{
			if(spikeSc.isBreakable == true)
				spikeSc.Break();
		}
		Item itemSc = other.GetComponent<Item>();
		if(itemSc != null)
		{
			if(itemSc.item == Item.ITEM.LAZER_ATTACHMENT)
				itemSc.Gotten();
		}
	}
}
