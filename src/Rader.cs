/*
 * Places a direction arrow on the player each LateUpdate, after other Updates have moved it, and
 * points it at the goal. Its scale comes from the squared distance between minSize and maxSize.
 * Its alpha fades out while the player is inactive or near the goal and fades back in otherwise.
 */
using UnityEngine;

/// <summary>
/// 方向矢印処理
/// </summary>
public class Rader : MonoBehaviour {

    /// <summary>
    /// Found through FindObjectOfType when left empty in the Inspector.
    /// </summary>
    public GameObject playerObject;

    public GameObject finishObject;

    public Color baseColor;

    private float alpha = 0;

    private SpriteRenderer spRenderer;

    /// <summary>
    /// Alpha changes by 0.06 per frame, so a full fade in either direction takes about 17 frames.
    /// </summary>
    private float gradSpeed = 0.06f;

    /// <summary>
    /// 非表示にし始める距離の二乗値
    /// </summary>
    public float hideRangeSqr = 100.0f;

    /// <summary>
    /// 最大サイズになる距離値の二乗値
    /// </summary>
    public float maxRangeSqr = 10000.0f;

    /// <summary>
    /// 最小サイズ
    /// </summary>
    public Vector3 minSize = Vector3.one * 3.0f;

    /// <summary>
    /// 最大サイズ
    /// </summary>
    public Vector3 maxSize = Vector3.one * 6.0f;

	void Start () {

        if (playerObject == null)
        {
            playerObject = FindObjectOfType<Player>().gameObject;
        }

        if (finishObject == null)
        {
            finishObject = FindObjectOfType<Goal>().gameObject;
        }

        spRenderer = GetComponent<SpriteRenderer>();
        if (spRenderer != null)
        {
            // Overwrites any Inspector value with the sprite's own color, so fading works from the
            // renderer's original tint.
            baseColor = spRenderer.color;
        }

	}

    void LateUpdate () {

        bool isNear = false;

        // プレイヤーと目標地点がある場合のみ位置・向きを更新
        if (playerObject != null && finishObject != null)
        {

            transform.position = playerObject.transform.position;

            // 指定距離より近い場合は消していく
            float rangeSqr;

            Vector2 distVec = finishObject.transform.position - transform.position;
            // Squared distances avoid a square root; both thresholds are therefore squared values
            // (100 means 10 units).
            rangeSqr = distVec.sqrMagnitude;
            if (rangeSqr < hideRangeSqr)
            {
                isNear = true;
            }

            if (rangeSqr > maxRangeSqr)
            {
                rangeSqr = maxRangeSqr;
            }
            // Maps the clamped squared distance to t in 0..1. Example: 5050 with bounds 100 and
            // 10000 gives t = 0.5 and a size of 4.5 on each axis. Below hideRangeSqr t goes
            // negative, but the arrow is fading out there.
            rangeSqr = (rangeSqr - hideRangeSqr) / (maxRangeSqr - hideRangeSqr);

            transform.localScale = minSize * (1 - rangeSqr) + maxSize * rangeSqr;


            Vector2 fromVec = distVec;
            fromVec.Normalize();

            // The sprite's arrow art is taken to point up-right, so this rotation maps (1,1) onto
            // the goal direction.
            Vector2 toVec = new Vector2(1,1); // 右上方向

            transform.rotation = Quaternion.FromToRotation(toVec, fromVec);
        }

        // プレイヤーが出ていない、または目標地点に近づきすぎた状態では落としていく
        // プレイヤーが出ている状態になったら上げていく
        if (!playerObject.activeInHierarchy || isNear)
        {
            alpha -= gradSpeed;
            if (alpha < 0)
            {
                alpha = 0;
            }
            // Only the alpha is scaled; rgb stays the captured base color.
            spRenderer.color = new Color(baseColor.r, baseColor.g, baseColor.b,
                        baseColor.a * alpha);
        }
        else
        {
            alpha += gradSpeed;
            if (alpha > 1)
            {
                alpha = 1;
            }
            spRenderer.color = new Color(baseColor.r, baseColor.g, baseColor.b,
                        baseColor.a * alpha);
        }
    }
}
