/*
 * Moves the boss up or down toward the player, pushes it down by the laser damage gathered since
 * the last frame, and points an eye child toward the player. Each DoLazerDamage call adds one to
 * damage and puts a hit particle on the boss's edge facing the player. Update uses up damage every
 * frame and turns the particle off once effectTime has passed. If the player object goes inactive,
 * the boss snaps back to bossBase.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{

	public float enemySpd = 0.1f;
	public float eyeMoveRadius = 0.3f;
	public GameObject playerObject;
	public GameObject eyeObject;
	public GameObject lazerHitEffect;

	private float curEffectTime;
	private ParticleSystem effectParticleSystem;

	public float effectTime = 0.5f; //エフェクト生存時間(ここまでは有効)
	public float bossRadius = 10.0f;
	public float damage = 0;

	public GameObject destroyEffect;
	public float damageScale = 1;
	private float lifeTime = 0;

	public GameObject bossBase;

	// Use this for initialization
	void Start ()
	{	
		if (playerObject == null) {
			Player player = GameObject.FindObjectOfType<Player> ();
			if (player != null) {
				playerObject = player.gameObject;
			}
		}
			

		if (lazerHitEffect)
		{
			effectParticleSystem = lazerHitEffect.GetComponent<ParticleSystem>();
			if(effectParticleSystem != null)
			{
				// Emission starts off and is switched on only by DoLazerDamage.
				effectParticleSystem.enableEmission = false;
				Debug.Log("detect ParticleEmitter");
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		lifeTime += Time.deltaTime;

		if (playerObject != null) {
			Vector3 dVec = playerObject.transform.position - transform.position;
			dVec.Normalize ();
			// Only the Y part of the normalized direction is kept, so the boss follows the
			// player's height but never moves sideways. Its speed is below enemySpd unless the
			// player is straight above or below.
			Vector3 newVec = new Vector3 (0,dVec.y, 0);
			transform.position += newVec * enemySpd * Time.deltaTime;

			// Damage is a fixed drop, not scaled by time: two hits in one frame with damageScale
			// 0.5 push the boss down 1 unit. Damage is then cleared so each hit counts once.
			newVec = Vector3.down * damage * damageScale;
			transform.position +=  newVec;
			damage = 0;


			if (eyeObject != null) {
				// dVec is normalized, so the eye sits eyeMoveRadius from its parent in the
				// player's direction.
				eyeObject.transform.localPosition = dVec * eyeMoveRadius;
			}

			if(playerObject.activeInHierarchy == false && bossBase)
			{
				//ワープした時にエネミーが入ってない時とか
				if(lifeTime > 1.0f)
				{
					// lifeTime is reset on every snap, so while the player stays inactive the
					// effect plays once and not every frame.
					if (destroyEffect)
						Instantiate (destroyEffect, transform.position, Quaternion.identity);
				}

				transform.position = bossBase.transform.position ;
			
				lifeTime = 0;
			}
		} else {
			Player player = GameObject.FindObjectOfType<Player> ();
			if (player != null) {
				playerObject = player.gameObject;
			}
			if (eyeObject != null) {
				eyeObject.transform.localPosition = Vector3.zero;
			}
		}
		// curEffectTime keeps falling below zero between hits, and only a new hit raises it back
		// to effectTime.
		curEffectTime -= Time.deltaTime;
		if(curEffectTime < 0 && effectParticleSystem)
		{
			
			effectParticleSystem.enableEmission = false;

		}
	}

	public void DoLazerDamage(Collider2D coll)
	{
		if(lazerHitEffect && playerObject)
		{
			Vector3 dVec = playerObject.transform.position - transform.position;
			dVec.Normalize ();
			// Places the hit effect on the circle of radius bossRadius around the boss, on the
			// side facing the player.
			lazerHitEffect.transform.position = dVec * bossRadius + transform.position;
		
			if(effectParticleSystem)
				effectParticleSystem.enableEmission = true;
			
			curEffectTime = effectTime;
		}
		damage += 1.0f;
	}
}
