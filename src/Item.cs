/*
 * A pickup that acts when something with a Player component enters it. A bomb spawns its effect
 * and removes itself, while a laser attachment stays and spawns one attachment stuck to the
 * player.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public enum ITEM{
		BOMB,
		LAZER_ATTACHMENT,
		NUM_OF_ENUM
	};
	
	public GameObject  effectPrefab;
	public GameObject  effectivePrefab;
	public ITEM item;
	GameObject refGameObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if(other.GetComponent<Player>()){
			Gotten();
		}
	}
	public void Gotten(){
		switch(item){
		case ITEM.BOMB:
			if(effectivePrefab!=null){
				Instantiate(effectivePrefab, transform.position, Quaternion.identity);
			}
			Destroy(gameObject);
			break;
		case ITEM.LAZER_ATTACHMENT:
			// refGameObject blocks a second attachment while the first exists; once Unity destroys
			// it, the reference compares as null and a new one can spawn.
			if(effectivePrefab!=null && refGameObject==null){	
				GameObject generate=Instantiate(effectivePrefab, transform.position, Quaternion.identity);
				refGameObject=generate;
				ObjectSticker sticker=generate.GetComponent<ObjectSticker>();
				if(sticker){
					sticker.stickerObject=FindObjectOfType<Player>().gameObject;
				}
			
			}
			if(effectPrefab!=null){
				Instantiate(effectPrefab, transform.position, Quaternion.identity);
			}
			break;
		}
	}

}
