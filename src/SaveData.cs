using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// セーブしたいデータが入ったクラス
/// </summary>
[Serializable]
public class SaveData
{

    /// <summary>
    /// 名前
    /// </summary>
    public string name;

    /// <summary>
    /// 所持金
    /// </summary>
    public int money;

    /// <summary>
    /// プレイ回数
    /// </summary>
    public int playNum;

    /// <summary>
    /// セーブ回数
    /// </summary>
    public int saveNum;

    /// <summary>
    /// 死亡回数（リトライ回数？）
    /// </summary>
    public int deathNum;

    /// <summary>
    /// コンティニュー回数
    /// </summary>
    public int restartNum;

    /// <summary>
    /// ゲーム起動回数(グラフィックレベル推奨値用)
    /// </summary>
    public int launchNum;

    /// <summary>
    /// 品質(三段階)
    /// </summary>
    public int quality;

    /// <summary>
    /// 音楽音量
    /// </summary>
    public float audioVolume;

    /// <summary>
    /// 効果音音量
    /// </summary>
    public float seVolume;

    /// <summary>
    /// 操作方法切替値(アイテム毎の大区分)
    /// </summary>
    public int playStyle;

    /// <summary>
    /// ロケットの開閉ボタン情報を左右反転させるか
    /// </summary>
    public int lrReversal;

    /// <summary>
    /// ロケット開閉動作構成のタイプ
    /// </summary>
    public int rocketMoment;

    /// <summary>
    /// 言語(文字)設定(0から日本語　未設定値は-1)
    /// </summary>
    public int language;

    /// <summary>
    /// csvデータのリストと同様のもの
    /// </summary>
    public List<Stage> stageList = new List<Stage>();



	/// <summary>
    /// コンストラクタ
    /// </summary>
    public SaveData()
    {
    }

    /// <summary>
    /// セーブデータの初期化
    /// </summary>
    public void Init()
    {

        name = "none";

        money = 0;

        playNum = 0;

        saveNum = 0;

        deathNum = 0;

        restartNum = 0;

        audioVolume = 0.8f;

        seVolume = 0.8f;

        quality = 2;

        playStyle = 0;
        lrReversal = 0;
        rocketMoment = 0;

        language = -1;

        stageList = new List<Stage>();

        ScenesObject scenesObject = GameParam.getSceneObjects();

        for (int i = 0; i < scenesObject.sceneInfos.Length; ++i)
        {
            Stage stage = new Stage(i, false, 30 * 60);
            stageList.Add(stage);
        }
    }

    /// <summary>
    /// ステージリスト項目数を調べて一つずつ増やしていく
    /// シーンを追加しても末尾に一つ足すだけなので、
    /// ここで調べて補足。
    /// </summary>
    public void CheckLength()
    {
        ScenesObject scenesObject = GameParam.getSceneObjects();

        while (stageList.Count < scenesObject.sceneInfos.Length)
        {
            Stage stage = new Stage(stageList.Count, false, 30 * 60);
            stageList.Add(stage);
        }
    }

    /// <summary>
    /// クリアタイム引っ張ってくる
    /// </summary>
    /// <param name="stageNum">指定ステージ番号</param>
    /// <returns>指定ステージのクリアタイム</returns>
    public float GetClearTime(int stageNum)
    {
        float clearTime = 60;
        if (0 <= stageNum && stageList.Count > stageNum)
        {
            clearTime = stageList[stageNum].clearTime;
        }

        return clearTime;
    }

    /// <summary>
    /// 指定ステージのクリア情報を返す
    /// </summary>
    /// <returns>クリアしたかどうか</returns>
    public bool GetIsCleared(int stageNum)
    {
        // 範囲外はtrue前提で返す
        bool isCleared = true;

        if (0 <= stageNum && stageList.Count > stageNum)
        {
            isCleared = stageList[stageNum].isClear;
        }

        return isCleared;
    }

    /// <summary>
    /// クリアできた中で最も大きいステージ番号
    /// </summary>
    /// <returns>クリアできた中で最も大きいステージ番号</returns>
    public int GetCleardStageMax()
    {
        int cardStageMax = -1;

        foreach (Stage stage in stageList)
        {
            if (stage.isClear && (cardStageMax < stage.stageNo))
            {
                cardStageMax = stage.stageNo;
            }
        }

        return cardStageMax;
    }

    /// <summary>
    /// ステージ情報を数える
    /// </summary>
    public void DebugPrintStagesInfo()
    {
        int no = 0;

        foreach (Stage stage in stageList)
        {
            ++no;
        }
    }

    /// <summary>
    /// 一番末のステージまで行けるようにしとくよ
    /// </summary>
    public void DebugSetStagesClear()
    {
        for (int j = 0; j < stageList.Count; ++j)
        {
            stageList[j].isClear = true;
        }
    }

    /// <summary>
    /// ステージクリア情報を設定する
    /// </summary>
    /// <param name="stageNum">指定ステージ番号</param>
    /// <param name="playTime">クリアタイム</param>
    public void SetClear(int stageNum, float playTime)
    {
        if (-1 < stageNum && stageNum < stageList.Count)
        {
            stageList[stageNum].isClear = true;
            
            if (playTime < stageList[stageNum].clearTime)
            {
                // タイム更新
                stageList[stageNum].clearTime = playTime;
            }

            Debug.Log("set clear stage " + (stageNum + 1) + " / clear time = " + (playTime).ToString("F3") + " [sec]");
        }
    }
}
