using UnityEngine;

/// <summary>
/// プレイヤーレーザー本体オブジェクトの処理
/// 破壊可能になったトゲの破壊とボスへのダメージをここで処理
/// </summary>
public class PlayerLazerBody : MonoBehaviour {

    /// <summary>
    /// 衝突
    /// </summary>
    /// <param name="coll"></param>
    void OnTriggerEnter2D(Collider2D coll)
    {
        Spike spike = coll.gameObject.GetComponent<Spike>();

        // nullチェック
        if (spike != null && spike.isBreakable)
        {
            spike.Break();
        }
    }

    /// <summary>
    /// 衝突中
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerStay2D(Collider2D other)
    {
        Boss boss = other.gameObject.GetComponent<Boss>();

        // nullチェック
        if (boss != null)
        {
            boss.DoLazerDamage(other);
        }
    }
}
