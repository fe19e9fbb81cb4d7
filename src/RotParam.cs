using UnityEngine;

/// <summary>
/// 回転処理
/// </summary>
public class RotParam : MonoBehaviour {

    public float rotParam = 0.0f;

    public float rotShift = 0.0f;

    /// <summary>
    /// 初期化
    /// </summary>
	void Start () {
	
	}
	
	/// <summary>
    /// 更新処理
    /// </summary>
	void Update () {
        transform.rotation = Quaternion.Euler(0, 0, -rotParam * 360 + rotShift);
	}
}
