using UnityEngine;

/// <summary>
/// シーン遷移
/// </summary>
public class SceneJumper : MonoBehaviour {

    /// <summary>
    /// 遷移先のシーン名
    /// </summary>
    public string nextScene = string.Empty;

    /// <summary>
    /// ビルダーで設定したsceneの番号
    /// </summary>
    public int nextSceneNum = -1;

    /// <summary>
    /// 初期化処理
    /// </summary>
	void Start () {
	
	}
	
	/// <summary>
    /// 更新処理
    /// </summary>
	void Update () {
	
	}

    /// <summary>
    /// シーン遷移処理
    /// </summary>
    public void jumpNextScene()
    {
        // シーン名が設定されていれば、そのシーンに
        if (nextScene != string.Empty)
        {
            Application.LoadLevel(nextScene);
        }

        if (nextSceneNum > -1)
        {
            Application.LoadLevel(nextSceneNum);
        }

        // それ以外はSceneを次の番号かエラーなら最初
        if (Application.isLoadingLevel == false)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
            if (Application.isLoadingLevel == false)
            {
                Application.LoadLevel(0);
            }
        }
    }


    /// <summary>
    /// コンポーネント指定Sceneの名前
    /// </summary>
    /// <param name="_nextSceneName"></param>
    public void JumpNextScene(string _nextSceneName)
    {
    }
}
