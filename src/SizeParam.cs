using UnityEngine;

/// <summary>
/// 大きさ設定
/// </summary>
public class SizeParam : MonoBehaviour {

    /// <summary>
    /// 大きさ倍率
    /// 各軸同じ倍率で設定される
    /// </summary>
    public float sizeParam = 1.0f;

    /// <summary>
    /// 初期化
    /// </summary>
	void Start () {
	
	}
	
	/// <summary>
    /// フレーム毎に処理
    /// </summary>
	void Update () 
    {
        transform.localScale = Vector3.one * sizeParam;
	}
}
