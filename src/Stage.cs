using System;
using JsonFx.Json;

/// <summary>
/// csv一レコードに相当するクラス
/// </summary>
[Serializable]
[JsonName("Stage")]
public class Stage
{
    /// <summary>
    /// ステージ番号
    /// </summary>
    public int stageNo;

    /// <summary>
    /// クリアしたかどうかのフラグ
    /// </summary>
    public bool isClear;

    /// <summary>
    /// クリアタイム(最短クリアタイム)
    /// </summary>
    public float clearTime;


    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    public Stage() { }

    /// <summary>
    /// ステージ情報コンストラクタ
    /// </summary>
    /// <param name="_no">ステージ番号</param>
    /// <param name="_isClear">クリアフラグ</param>
    /// <param name="_clearTime">クリアタイム</param>
    public Stage(int _no, bool _isClear, float _clearTime)
    {
        stageNo = _no;
        isClear = _isClear;
        clearTime = _clearTime;
    }
}
