/*
 * Draws a player laser each frame and keeps it aimed along the object's right axis. While
 * isLazerEnable is true, Update casts a ray, takes the nearest valid hit, or the full length if
 * nothing is hit, and stretches the body, root and impact effect to that point. While it is false,
 * Update shows a shrinking end sprite with colliders off. Start resolves the three child objects
 * by name and zeroes the scale so nothing shows before the first Update. It also shifts all three
 * sprites' sorting orders by one shared random amount. curFrame drives a three-step width jitter
 * in both modes.
 */
using UnityEngine;

/// <summary>
/// プレイヤーレーザー処理
/// </summary>
public class PlayerLazer : MonoBehaviour {

    /// <summary>
    /// レーザー根本のオブジェクト
    /// </summary>
    public GameObject LazerRootObj;

    /// <summary>
    /// レーザー本体のオブジェクト
    /// </summary>
    public GameObject LazerBodyObj;

    /// <summary>
    /// レーザー衝突エフェクトのオブジェクト
    /// </summary>
    public GameObject EffectExpObj;

    /// <summary>
    /// レーザー終点スプライト
    /// </summary>
    public Sprite lazerEndSprite;

    /// <summary>
    /// レーザー中点スプライト
    /// </summary>
    public Sprite lazerBodySprite;

    /// <summary>
    /// 根本のコライダー
    /// </summary>
    private Collider2D LazerRootCollider;

    /// <summary>
    /// 本体のコライダー
    /// </summary>
    private Collider2D LazerBodyCollider;

    /// <summary>
    /// 描画フレーム数
    /// </summary>
    private int curFrame = 0;

    /// <summary>
    /// レーザーの太さ調整値
    /// </summary>
    public float lazerSize = 1.0f;

    /// <summary>
    /// レーザーOPEN時の表示遅延を決定するフレーム値
    /// </summary>
    public int initialFrame = 20;

    /// <summary>
    /// レーザーOPEN時の色がきゅっとなるまでのフレーム値
    /// </summary>
    public int bodyFrame = 60;

    /// <summary>
    /// レーザー終了時に画像が消えるまでのフレーム値
    /// </summary>
    public int endFrame = 10;

    /// <summary>
    /// レーザーの長さ
    /// </summary>
    public float lazerLong = 100.0f;

    /// <summary>
    /// レーザーの振動幅
    /// </summary>
    public float sizeWide = 0.2f;

    /// <summary>
    /// レーザー根元のもともとのサイズ
    /// </summary>
    private Vector3 rootScale = Vector3.one * 1.0f;

    /// <summary>
    /// 衝突判定の対象になるレイヤー
    /// </summary>
    public LayerMask layerMask = -1;

    /// <summary>
    /// Selects the mode each Update: true fires and resizes to the hit, false plays the shrinking
    /// end effect and turns the colliders off.
    /// </summary>
    public bool isLazerEnable = true;

	void Start () {

        if (!LazerRootObj)
        {
            // Fallbacks only run when the Inspector slot is empty; if the named child is also
            // missing, the .gameObject access throws before the later null checks can help.
            LazerRootObj = transform.FindChild("TamaLazerRoot").gameObject;
        }

        if (!LazerBodyObj)
        {
            LazerBodyObj = transform.FindChild("TamaLazerBody").gameObject;
        }

        if (!EffectExpObj)
        {
            EffectExpObj = transform.FindChild("EffectExp").gameObject;
        }

        // Hidden by zero scale rather than deactivation; the first Update overwrites this scale in
        // both modes.
        transform.localScale = Vector3.zero;
        if (EffectExpObj)
        {
            EffectExpObj.SetActive(false);
        }


        // 衝突判定がオーバーラップしないようソートをずらす
        const int randRange = 10;
        // One random offset in 0..9 is added to all three renderers, so this laser's parts keep
        // their relative order but sit at a different order from other lasers.
        int randSortingOrderPreset = Random.Range(0, randRange);

        SpriteRenderer spRenderer;

        if (LazerBodyObj)
        {
            spRenderer = LazerBodyObj.GetComponent<SpriteRenderer>();

            if (spRenderer)
            {
                spRenderer.sortingOrder += randSortingOrderPreset;
            }
            Collider2D coll = LazerBodyObj.GetComponent<Collider2D>();
            if (coll)
            {
                // Cached so Update can turn the body's hit detection on and off without a
                // GetComponent call each frame.
                LazerBodyCollider = coll;
            }
        }

        if (LazerRootObj)
        {
            spRenderer = LazerRootObj.GetComponent<SpriteRenderer>();

            if (spRenderer)
            {
                spRenderer.sortingOrder += randSortingOrderPreset;
            }
            Collider2D coll = LazerRootObj.GetComponent<Collider2D>();
            if (coll)
            {
                // Cached for the same on/off switching in Update as the body collider.
                LazerRootCollider = coll;
            }
        }

        if (EffectExpObj)
        {
            spRenderer = EffectExpObj.GetComponent<SpriteRenderer>();

            if (spRenderer)
            {
                spRenderer.sortingOrder += randSortingOrderPreset;
            }
        }

    }

    /// <summary>
    /// フレーム毎処理
    /// </summary>
    public void Update()
    {

        // Counts every Update, in both modes; it is used only through its remainder mod 3.
        curFrame++;

        // レーザー振動用の割合
        float wideRate = curFrame % 3;

        // The same wideRate jitters the thickness here and the end sprite's size in the else
        // branch.
        if (isLazerEnable)
        {
            //レーザー本体の長さを設定
            transform.localScale =
                    new Vector3(1, lazerSize + sizeWide * wideRate);

            // The vector's direction is the cast direction; its length is also lazerLong, and
            // RaycastAll below is given lazerLong separately as its distance limit.
            Vector2 tmpCast = transform.right * lazerLong;

            // Shrinks to each closer accepted hit, so after the loop it holds the nearest hit
            // distance.
            float nowRayLength = lazerLong;

            bool isHit = false;

            Vector2 hitPos = Vector2.zero;

            //レーザーの終止オブジェクトの位置を決める
            Collider2D[] overWrappedObjs = Physics2D.OverlapPointAll(transform.position, layerMask);
            // A non-empty result means the origin already sits inside a collider on layerMask; the
            // else branch then collapses the laser to zero length and hides every part.
            int objsLength = overWrappedObjs.Length;
            if (objsLength == 0)
            {
                // RaycastAll returns every hit along the ray; the loop does not depend on their
                // order because it keeps the minimum distance itself.
                RaycastHit2D[] hit2D =
                    Physics2D.RaycastAll(
                    new Vector2(transform.position.x, transform.position.y),
                    tmpCast, lazerLong, layerMask);

                //最初の当たり判定を全長に置いておく
                hitPos = new Vector2(transform.position.x, transform.position.y) + (tmpCast.normalized * lazerLong);

                // Set before any hit is checked, so with no hits at all the laser still draws at
                // full length with the effect at the far end.
                isHit = true;

                foreach (RaycastHit2D hitObj in hit2D)
                {
                    // 最高値以下のもののみ
                    // プレイヤー自身にもレーザーを当ててしまうかもしれないので、少し離れた位置に反応するように
                    if ((hitObj.distance < nowRayLength) && (hitObj.distance > 0.2f))
                    {
                        // ブラックホールは飛ばす
                        if (hitObj.transform.tag != "BlackHole")
                        {
                            //最初にヒットしたものの距離・位置になる
                            hitPos = hitObj.point;
                            // Equals the hit's distance from the origin; later hits must be closer
                            // than this to replace it. Example: hits at 8 and 5 in either order
                            // leave 5. Hits under 0.2 and objects tagged BlackHole never count.
                            nowRayLength = Vector2.Distance(hitPos,
                            new Vector2(transform.position.x, transform.position.y));

                            isHit = true;
                        }
                    }
                }
            }
            else
            {
                // With a zero length and isHit false, the code below deactivates the body, root
                // and effect.
                hitPos = transform.position;
                nowRayLength = 0;

                isHit = false;
            }


            // レーザーのサイズを当たったもの（なければ全長）に合わせて調整
            if (LazerBodyObj)
            {
                if (isHit)
                {
                    LazerBodyObj.SetActive(true);
                    if (lazerBodySprite)
                    {
                        // Restores the mid-section sprite, because the disabled branch swaps in
                        // lazerEndSprite.
                        LazerBodyObj.GetComponent<SpriteRenderer>().sprite = lazerBodySprite;
                    }
                    // 表示中のスプライトの幅で長さを合わせる
                    Sprite bodySprite = LazerBodyObj.GetComponent<SpriteRenderer>().sprite;
                    if (bodySprite)
                    {
                        // The sprite's native width in units is rect.width / pixelsPerUnit, so
                        // this factor makes it span nowRayLength. Example: 100 ppu and 50 px wide
                        // gives 0.5 units, so a length of 10 needs an x scale of 20.
                        LazerBodyObj.transform.localScale =
                            new Vector3(nowRayLength * (bodySprite.pixelsPerUnit / bodySprite.rect.width), 1);
                    }

                    if (LazerBodyCollider)
                    {
                        // Re-enabled every frame while firing, because the disabled branch turns
                        // it off.
                        LazerBodyCollider.enabled = true;
                    }
                }
                else
                {
                    // Deactivating the object also stops its collider, so no separate disable is
                    // needed here.
                    LazerBodyObj.SetActive(false);
                }

            }

            if (LazerRootObj)
            {
                if (isHit)
                {
                    LazerRootObj.SetActive(true);
                    // The x scale multiplies by lazerSize while y stays 1 and takes the parent's
                    // jittering y scale. Example: rootScale.x 1 and lazerSize 1.5 give 1.5.
                    LazerRootObj.transform.localScale =
                        //初期スケールとレーザー太さを掛け合わせたものを腕にまでもってきて頭が動かないように
                        new Vector3(rootScale.x * lazerSize, 1);

                    if (LazerRootCollider)
                    {
                        LazerRootCollider.enabled = true;
                    }
                }
                else
                {
                    LazerRootObj.SetActive(false);
                }
            }

            // ヒットエフェクト処理
            if (EffectExpObj)
            {
                if (isHit)
                {
                    EffectExpObj.SetActive(true);

                    // Placed in world space at the hit point, or at full length when nothing was
                    // hit.
                    EffectExpObj.transform.position = hitPos;
                    // Combined with the parent's scale, the effect's height also follows the
                    // jitter (for example 2 × 1.2 on a middle frame).
                    EffectExpObj.transform.localScale = new Vector3(lazerSize * 2.0f, 2.0f);
                }
                else
                {
                    // Only reached on the overlap case, where hitPos is the origin itself.
                    EffectExpObj.SetActive(false);
                }
            }

        }
        else
        {
            // レーザーが縮んで消える演出処理

            // 全体のサイズを1に戻して、消えていく頭の演出との連続性を保つ
            transform.localScale = Vector3.one;

            if (LazerBodyObj)
            {
                // Forced active because the overlap case in firing mode may have deactivated it.
                LazerBodyObj.SetActive(true);
                if (lazerEndSprite)
                {
                    LazerBodyObj.GetComponent<SpriteRenderer>().sprite = lazerEndSprite;
                }
                // Uniform half size plus jitter. Example: lazerSize 1 and sizeWide 0.2 cycle
                // through 0.5, 0.7 and 0.9.
                LazerBodyObj.transform.localScale =
                   Vector3.one * ((lazerSize * 0.5f) + sizeWide * wideRate);

                if (LazerBodyCollider)
                {
                    // Turned off so the end effect does not keep triggering hits on what it
                    // touches.
                    LazerBodyCollider.enabled = false;
                }
            }

            if (LazerRootObj)
            {
                LazerRootObj.SetActive(true);
                // Shares the body's scale so root and end sprite shrink together.
                LazerRootObj.transform.localScale =
                    Vector3.one * ((lazerSize * 0.5f) + sizeWide * wideRate);

                if (LazerRootCollider)
                {
                    // Disabled for the same reason as the body collider.
                    LazerRootCollider.enabled = false;
                }
            }

            if (EffectExpObj)
            {
                // The impact effect has no place in the end effect.
                EffectExpObj.SetActive(false);
            }
        }



    }
}
