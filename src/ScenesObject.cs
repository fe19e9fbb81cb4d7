using UnityEngine;
using System;

/// <summary>
/// シーン情報
/// </summary>
public class ScenesObject : ScriptableObject
{
    /// <summary>
    /// シーン情報データ型
    /// </summary>
    [System.Serializable]
    public struct SceneInfo
    {
        /// <summary>
        /// シーン名
        /// </summary>
        public string sceneName;

        /// <summary>
        /// 設定秒以下の場合はS判定
        /// </summary>
        public float sRankTime;
    }

    /// <summary>
    /// シーン情報が入れられた配列
    /// </summary>
    public SceneInfo[] sceneInfos;

    /// <summary>
    /// シーン番号引っ張って来ます
    /// </summary>
    /// <param name="sceneName">設定したシーン名</param>
    /// <returns>シーン番号</returns>
    public int GetSceneNo(string sceneName)
    {
        int no = -1;
        for (int i = 0; i < sceneInfos.Length; ++i)
        {
            if (sceneName == sceneInfos[i].sceneName)
            {
                no = i;
            }
        }

        return no;
    }

    /// <summary>
    /// シーンタイム引っ張って来ます
    /// </summary>
    /// <param name="sceneName">設定したシーン名</param>
    /// <returns>設定したS判定時間</returns>
    public float GetSceneTime(string sceneName)
    {
        float time = 30;
        for (int i = 0; i < sceneInfos.Length; ++i)
        {
            if (sceneName == sceneInfos[i].sceneName)
            {
                time = sceneInfos[i].sRankTime;
            }
        }

        return time;
    }

    /// <summary>
    /// シーンタイム引っ張って来ます
    /// </summary>
    /// <param name="sceneNo">GetSceneNoで得られるシーン番号</param>
    /// <returns>設定したS判定時間</returns>
    public float GetSceneTime(int sceneNo)
    {
        float time = 30;
        if (sceneNo >= 0 && sceneInfos.Length > sceneNo)
        {
            time = sceneInfos[sceneNo].sRankTime;
        }

        return time;
    }

}
