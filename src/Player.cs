/*
 * Drives the player rocket: speed-boost effects, death and respawn, and contact sparks. Update
 * moves GameParam from READY to PLAY, counts down the black hole effect, and while speed exceeds
 * forceSpd within SpdForceAngle of the facing direction keeps a boost state whose effects start
 * once on entry and stop on exit. DestroyRocket spawns debris, hides the rocket, adds respawnTime
 * to the timer, counts the death and schedules ResetPos. Collision callbacks keep one fire-line
 * effect at the contact point, and ApplySettingsToPlayer maps saved options to angular drag and
 * vignette.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Player : MonoBehaviour {

	public float dethInterval = 1.0f;
	public GameObject DeadEffectPrefab;
	public GameObject Text10SecPrefab;

	public GameObject blackHoleEffect;
	/// <summary>
	/// Frame counter: SetGravityEffect sets it to 10 and Update shows the effect while it is
	/// positive, so one call keeps it visible for 10 frames.
	/// </summary>
	private int blackHoleEffectEnable = 0;


	// speed effect objects
	public float forceSpd = 35.0f;
	public float SpdForceAngle = 90.0f;
	public GameObject SpdForceObject;
	public bool isSpdForceActive = false;

	public GameObject SpdForceTrail;
	private GameObject spdForceTrailinstance;

	public GameObject EffectFirePrefab;

	public MotionBlur motionBlurScript;
	public VignetteAndChromaticAberration vignetteScript;

	public ezPhysics cameraShakePhsics;
	public float shakePower = 0.1f;
	public float respawnTime = 10;

	public GameObject effectFireLinePrefab;
	private GameObject effectFireLine;
	public GameObject clushEffectPrefab;

	public ParticleSystem effectSpeedParticle;

	public Timer timerComp;


	private SaveData saveData;
	/// <summary>
	/// Indexed by saveData.rocketMoment, which the options screen clamps to 0 or 1.
	/// </summary>
	public float[] angularDlugs = {20.0f, 10.0f};

	void Start () {
		saveData = GameParam.GetSaveData();

		ApplySettingsToPlayer();

		// set up
		GameParam.playState = GameParam.PLAY_STATE.READY;

		ResetPos();
	}
	
	void Update () {
		if(GameParam.playState == GameParam.PLAY_STATE.READY){
			GameParam.playState = GameParam.PLAY_STATE.PLAY;
		}

		if(blackHoleEffect){
			if(blackHoleEffectEnable > 0){
				blackHoleEffect.SetActive(true);
				blackHoleEffectEnable --;
			} else {
				blackHoleEffect.SetActive(false);
			}
		}

		if(SpdForceObject){
			// Boost needs both speed and direction; e.g. 40 units per second along transform.up
			// qualifies, while the same speed moving backwards does not.
			if(GetComponent<Rigidbody2D>().velocity.magnitude > forceSpd &&
			   Vector2.Angle(GetComponent<Rigidbody2D>().velocity, transform.up) < SpdForceAngle){
				// Guard so effects spawn once per boost entry; the camera shake below still runs
				// on every boost frame.
				if(! isSpdForceActive){
					isSpdForceActive = true;
					SpdForceObject.SetActive(true);

					if(SpdForceTrail){
						spdForceTrailinstance = Instantiate(SpdForceTrail, transform.position, transform.rotation);
						spdForceTrailinstance.transform.SetParent(transform);
					}

					// 炎エフェクト
					if(EffectFirePrefab){
						Instantiate(EffectFirePrefab,
						            transform.position,
						            Quaternion.FromToRotation(Vector3.up, GetComponent<Rigidbody2D>().velocity));
					}

					// Blur is enabled only above quality 0, but it is disabled on exit whatever
					// the quality.
					if(motionBlurScript && saveData != null && saveData.quality > 0){
						motionBlurScript.enabled = true;
					}

					// スピード線の開始
					if(effectSpeedParticle){
						effectSpeedParticle.enableEmission = true;
					}

					// SE start
					SoundManager.Instance.speedSS.TransitionTo(2.0f);
				}

				if(cameraShakePhsics){
					cameraShakePhsics.addShake(shakePower);
				}
			} else {
				if(isSpdForceActive){
					isSpdForceActive = false;
					SpdForceObject.SetActive(false);

					if(spdForceTrailinstance){
						// The trail is detached rather than destroyed, so it stays where it was
						// left in the world.
						spdForceTrailinstance.transform.SetParent(null);
						spdForceTrailinstance = null;
					}

					if(motionBlurScript){
						motionBlurScript.enabled = false;
					}

					// スピード線の終了
					if(effectSpeedParticle){
						effectSpeedParticle.enableEmission = false;
					}

					// SE end
					SoundManager.Instance.normalSS.TransitionTo(0.1f);
				}
			}
		}
	}

	public void DestroyRocket(){
		if(DeadEffectPrefab != null){
			GameObject deadObject = Instantiate(DeadEffectPrefab, this.transform.position, this.transform.rotation);

			Rigidbody2D[] frags = deadObject.GetComponentsInChildren<Rigidbody2D>();
			foreach(Rigidbody2D frag in frags){
				// Each fragment inherits a random fraction of the rocket's motion; its lifetime is
				// scaled by (0.2 + r) / 1.2, from about 0.17 at r = 0 to 1 at r = 1, so every
				// fragment needs an AutoDestroy.
				frag.velocity = GetComponent<Rigidbody2D>().velocity * Random.value;
				frag.angularVelocity = GetComponent<Rigidbody2D>().angularVelocity * Random.value;

				frag.GetComponent<AutoDestroy>().lifeTime *= (0.2f + Random.value)/1.2f;
			}
		}
		if(Text10SecPrefab){
			Instantiate(Text10SecPrefab, this.transform.position, Quaternion.identity);
		}

		// 一時的に次元の隅っこに非表示
		this.gameObject.SetActive(false);

		// Zeroed so the rocket is still when it reappears.
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;


		// 時間追加
		if(timerComp != null){
			timerComp.AddTime(respawnTime);
		}

		// increase death num
		if(saveData != null){
			saveData.deathNum ++;
		}

		// Respawns after 1.5 seconds.
		Invoke("ResetPos", 1.5f);
	}


	private void ResetPos(){
		// In the RESULT state the rocket is not respawned and stays hidden.
		if(GameParam.playState != GameParam.PLAY_STATE.RESULT){
			Vector2 respawnPos = Vector2.zero;
			// Without a Respawn-tagged object the rocket returns to the origin.
			GameObject restNode = GameObject.FindGameObjectWithTag("Respawn");

			//オブジェクトが存在したら走っていきます
			if (restNode != null){
				respawnPos = restNode.transform.position;
			}

			// エフェクトを消して、位置を戻します
			transform.position = respawnPos;
			transform.rotation = Quaternion.identity;

			// 再度表示
			this.gameObject.SetActive(true);
		}

	}

	public void SetGravityEffect(){
		blackHoleEffectEnable = 10;
	}

	public void SetFireLineEffect(Vector3 pos){
		if(effectFireLine){
			// 炎エフェクト
			effectFireLine.transform.position = pos;
		}

		// The spark sound is requested on every call, including each frame of contact.
		SoundManager.Instance.PlaySECountinue(SE.PlayerHibana);
	}

	public void SetFireLineEffect(Vector3 pos, Vector2 norm){
		if(effectFireLine){
			// 炎エフェクト
			effectFireLine.transform.position = pos;
			// Faces the effect along the contact normal, with the world back axis as up.
			effectFireLine.transform.rotation = Quaternion.LookRotation(norm, Vector3.back);
		}

		SoundManager.Instance.PlaySECountinue(SE.PlayerHibana);
	}

	public void OnCollisionEnter2D(Collision2D coll){
		// A zero-direction cast of radius 0.5 finds what overlaps the rocket and gives a contact
		// point and normal.
		RaycastHit2D hit = Physics2D.CircleCast(transform.position, 0.5f, Vector2.zero);
		if(hit){
			if(effectFireLinePrefab){
				// The previous spark line fades out over one second before a new one replaces it.
				if(effectFireLine){
					// 前の接触の炎は離れた時と同じく消す
					Destroy(effectFireLine, 1.0f);
				}
				effectFireLine = Instantiate(effectFireLinePrefab,
				                             hit.point,
				                             Quaternion.FromToRotation(Vector3.forward, hit.normal));
				effectFireLine.SetActive(true);
			}

			if(clushEffectPrefab){
				Instantiate(clushEffectPrefab,
				            hit.point,
				            Quaternion.identity);
			}
		}
	}

	public void OnCollisionStay2D(Collision2D coll){
		RaycastHit2D hit = Physics2D.CircleCast(transform.position, 0.5f, Vector2.zero);
		if(hit){
			SetFireLineEffect(hit.point, hit.normal);
		}
	}

	public void OnCollisionExit2D(Collision2D coll){
		if(effectFireLine){
			// Clearing the reference stops later Stay calls from moving an effect already being
			// destroyed.
			Destroy(effectFireLine, 1.0f);
			effectFireLine = null;
		}
	}

	public void ApplySettingsToPlayer(){
		saveData = GameParam.GetSaveData();

		Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
		if(rigidbody != null && saveData != null){
			// The length check keeps an out-of-range saved index from throwing.
			if(angularDlugs.Length > saveData.rocketMoment){
				rigidbody.angularDrag = angularDlugs[saveData.rocketMoment];
			}
		}
		
		// 画質設定
		if(saveData != null && vignetteScript != null){
			// The vignette is shown only at quality 2 or higher.
			if(saveData.quality < 2){
				vignetteScript.enabled = false;
			} else {
				vignetteScript.enabled = true;
			}
		}
	}
}
