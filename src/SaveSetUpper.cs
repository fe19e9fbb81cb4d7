/*
 * On Start, gets the save data from GameParam. When isTestSaveReadWrite is set, it runs the stage
 * debug routine and writes the data back, logging if GameParam.WriteSaveData returns false. A null
 * result is logged as a load failure.
 */
using UnityEngine;

/// <summary>
/// セーブデータ管理クラス
/// </summary>
public class SaveSetUpper : MonoBehaviour
{
    /// <summary>
    /// セーブデータIO確認フラグ
    /// </summary>
    public bool isTestSaveReadWrite = false;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        SaveData saveData = GameParam.GetSaveData();

        if (saveData != null)
        {
            if (isTestSaveReadWrite)
            {
                saveData.DebugPrintStagesInfo();

                // WriteSaveData reports failure through its bool result, so the failure is logged
                // here.
                if (false == GameParam.WriteSaveData())
                {
                    Debug.Log("Failed Wirite Save Data");
                }
            }
        }
        else
        {
            Debug.Log("savedata load failed...");
        }
    }

    /// <summary>
    /// フレーム毎処理
    /// </summary>
    void Update()
    {
    }
}
