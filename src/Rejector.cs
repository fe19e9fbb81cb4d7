/*
 * On a collision with an object that has a Player component, plays the bounce sound and pushes
 * that object away through its Rigidbody2D. isNormReject picks the push direction.
 */
using UnityEngine;

/// <summary>
/// 反射マネージャー
/// </summary>
public class Rejector : MonoBehaviour {

    /// <summary>
    /// true pushes along the negated normal of the first contact; false pushes along the line from
    /// this object's position to the player.
    /// </summary>
    public bool isNormReject = false;

    /// <summary>
    /// 反射強さ
    /// </summary>
    public float rejectPower = 10.0f;

    /// <summary>
    /// 初期化処理
    /// </summary>
	void Start () {
	
	}

    /// <summary>
    /// フレーム処理
    /// </summary>
	void Update () {
	
	}

    /// <summary>
    /// 衝突処理
    /// </summary>
    /// <param name="coll"></param>
    public void OnCollisionEnter2D(Collision2D coll)
    {
        Player player = coll.gameObject.GetComponent<Player>();

        if (null != player)
        {

            SoundManager.Instance.PlaySE(SE.PlayerBound);

            Vector3 direction;

            if (isNormReject)
            {
                // プレイヤーへの方向ベクトル
                direction = -coll.contacts[0].normal;
            }
            else
            {
                // プレイヤーへの方向ベクトル
                direction = player.transform.position - transform.position;
            }

            // 正規化
            direction.Normalize();

            Rigidbody2D playerRigid = player.GetComponent<Rigidbody2D>();

            if (playerRigid)
            {
                // 力を加える
                playerRigid.AddForce(direction * rejectPower);
            }
        }
    }
}
