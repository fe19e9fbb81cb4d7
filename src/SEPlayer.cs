using UnityEngine;

/// <summary>
/// SE再生管理
/// オブジェクトにアタッチして役目を果たすように
/// </summary>
public class SEPlayer : MonoBehaviour {

    /// <summary>
    /// SE再生までの遅延時間
    /// </summary>
    public float delayTime = 0;

    public bool isContinue = false;

    /// <summary>
    /// オブジェクト生成時に再生させるSE
    /// </summary>
    public SE startSE = SE.NUM_OF_ENUM;

    /// <summary>
    /// 勝手に再生するか(遅延して再生させたい時に切る)
    /// </summary>
    public bool autoStart = true;

	/// <summary>
    /// 初期化
    /// </summary>
	void Start () {
        if (autoStart)
        {
            if (delayTime <= 0)
            {
                SoundManager.Instance.PlaySE(startSE);
            }
            else
            {
                Invoke("Play", delayTime);
            }
        }
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        if (isContinue)
        {
            PlayContinue();
        }
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play()
    {
        SoundManager.Instance.PlaySE(startSE);
    }

    public void PlayContinue()
    {
        SoundManager.Instance.PlaySECountinue(startSE);
    }
}
