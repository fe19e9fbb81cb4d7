using UnityEngine;

/// <summary>
/// リザルトを見ている間のミキサースナップショット切替
/// </summary>
public class SetResultSnapShot : MonoBehaviour {

    /// <summary>
    /// 初期化
    /// </summary>
    void Start ()
    {
        // リザルト用スナップショットへ移行
        SoundManager.Instance.resultSS.TransitionTo(0.5f);
    }
	
	/// <summary>
    /// フレーム処理
    /// </summary>
	void Update ()
    {
	}
}
