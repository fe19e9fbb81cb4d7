using UnityEngine;
using System.Collections;

/// <summary>
/// コンポーネント指定のアニメーターのオン・オフ処理
/// </summary>
public class SetAnimatorBool : MonoBehaviour {

    /// <summary>
    /// ゲームオブジェクトにアタッチされたアニメーター
    /// </summary>
    public Animator mAnimator;

    /// <summary>
    /// trueならゲーム時間で遅延(Invoke)
    /// falseなら実時間で遅延
    /// </summary>
    public bool isBasePhysicsTime;

    /// <summary>
    /// 指定するアニメーターのBoolパラメータ
    /// </summary>
    public string boolString = "isShow";

    /// <summary>
    /// ゲーム開始からアニメーション起動までの秒数
    /// </summary>
    public float invokeTime = 1.0f;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // アニメーターが無ければ無効化

        if (mAnimator)
        {
            if (isBasePhysicsTime)
            {
                Invoke("SetTrue", invokeTime);
            }
            else
            {
                StartCoroutine(SetTrueWithDelay(invokeTime));
            }
        }
        else
        {
            this.enabled = false;
        }

    }

    /// <summary>
    /// フレーム毎処理
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    public void SetTrue()
    {
        if (mAnimator)
        {
            mAnimator.SetBool(boolString, true);
        }
    }

    /// <summary>
    /// アニメーション終了
    /// </summary>
    public void SetFalse()
    {
        if (mAnimator)
        {
            mAnimator.SetBool(boolString, false);
        }
    }

    /// <summary>
    /// 有効化時に再度開始処理
    /// </summary>
    void OnEnable()
    {
        Start();
    }

    /// <summary>
    /// ゲーム停止時間に関係なく実時間経過後に開始
    /// </summary>
    private IEnumerator SetTrueWithDelay(float time)
    {
        float realTime = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < realTime + time)
        {
            yield return null;
        }

        SetTrue();
    }
}
