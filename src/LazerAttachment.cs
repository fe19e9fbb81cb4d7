/*
 * Runs a charge-then-fire cycle for a laser attached to the player. For chargeTime it shrinks and
 * fades in a charge sprite with the beam off. Then for launchTime it keeps the beam on with screen
 * shake and looped sound. The two phases alternate, and the timer restarts at each switch.
 */
using UnityEngine;

public class LazerAttachment : MonoBehaviour {
	public bool isLaunch;
	public float currentTime;
	public float chargeTime=3.0f;
	public float launchTime=2.0f;
	public GameObject launchEffectPrefab;
	public GameObject lazerGameObject;
	public GameObject chargeSprite;
	private SpriteRenderer chargeSpriteRenderer;
	private PlayerLazer playerLazer;
	private Vector3 chargeSpriteBaseScale=Vector3.one;
	private Color chargeSpriteBaseColor=Color.black;
	public ezPhysics ez;
	public float shakePower=0.05f;
	public SE lazerSE=SE.EffectStayBeam;
	public SE chargeSE=SE.EffectChargeBeam;
	public GameObject DestroyPrefab;
	public Player player;
	// Use this for initialization
	void Start () {
		if(chargeSprite){
			chargeSpriteBaseScale=chargeSprite.transform.localScale;
			chargeSpriteRenderer=chargeSprite.GetComponent<SpriteRenderer>();
			chargeSpriteBaseColor=chargeSpriteRenderer.color;
		}
		if(lazerGameObject){
			playerLazer=lazerGameObject.GetComponent<PlayerLazer>();
		}
		// The host comes from ObjectSticker, which Item fills right after instantiating, before
		// this Start runs.
		ez=FindObjectOfType<ezPhysics>();
		ObjectSticker sticker=GetComponent<ObjectSticker>();
		GameObject host=null;
		if(sticker){
			host=sticker.stickerObject;
		}
		if(host){
			player=host.GetComponent<Player>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once the player is deactivated, the attachment leaves debris and removes itself; Destroy
		// is deferred, so the rest of this frame still runs.
		if(player && !player.gameObject.activeInHierarchy){
			// 消えるときは破片を表示
			if(DestroyPrefab){
				GameObject obj=Instantiate(DestroyPrefab, transform.position, transform.rotation);
				obj.GetComponentInChildren<Rigidbody2D>().AddTorque(10.0f);
			}
			
			Destroy(gameObject);
		}
		currentTime+=Time.deltaTime;
		if(isLaunch){
			if(currentTime > launchTime){
				currentTime=0.0f;
				isLaunch=false;
			}else{
				if(playerLazer){
					playerLazer.isLazerEnable=true;
				}
				if(ez){
					ez.addShake(shakePower);
				}
				SoundManager.Instance.PlaySECountinue(lazerSE);
	
			}
		}else{
			if(currentTime > chargeTime){
				currentTime=0.0f;
				isLaunch=true;
				if(lazerGameObject && launchEffectPrefab){
					Instantiate(launchEffectPrefab,lazerGameObject.transform.position,lazerGameObject.transform.rotation);
				}
				if(ez){
					ez.addShake(shakePower*10);
				}
			}else{
				if(chargeSprite){
					// per runs from 1 down to 0, so the sprite scale falls from base plus one to
					// one while alpha rises to the base alpha; chargeTime 3 at 1.5 s gives 0.5.
					float per=(chargeTime-currentTime)/chargeTime;
					chargeSprite.transform.localScale=chargeSpriteBaseScale * per + Vector3.one;
					chargeSpriteRenderer.color=new Color(chargeSpriteBaseColor.r,chargeSpriteBaseColor.g,chargeSpriteBaseColor.b,chargeSpriteBaseColor.a * (1-per));
				}
			}	
			if(playerLazer){
				playerLazer.isLazerEnable=false;
			}

			
			SoundManager.Instance.PlaySECountinue(chargeSE);
		}
		
	}
}
