/*
 * Holds the handlers for result and pause buttons. Every scene-changing handler first tears down
 * the player's rocket through DestroyRocket. It then hands the load to FaderCanvas when one
 * exists, or falls back to Invoke on a Go… method after a short delay. Retry also shows a
 * full-screen ad on about a quarter of calls. Tweet takes a screenshot and shares it once the file
 * exists. The strings passed to Invoke must match the Go… method names.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// リトライボタン処理
/// </summary>
public class RetryButton : MonoBehaviour {

    /// <summary>
    /// 画面フェードモジュール
    /// </summary>
    FaderCanvas faderCanvas;

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake()
    {
        // Looked up once in Awake; a null result makes every handler use the Invoke fallback.
        faderCanvas = FindObjectOfType<FaderCanvas>();
    }

    void DestroyRocket()
    {
        // Finds the player by tag, so nothing happens if no object carries GameParam.TAG_PLAYER.
        GameObject playerObj = GameObject.FindGameObjectWithTag(GameParam.TAG_PLAYER);

        if (playerObj)
        {
            Player player = playerObj.gameObject.GetComponent<Player>();
            if (player)
            {
                // ロケットの片付け
                player.DestroyRocket();
            }
        }
    }



    /// <summary>
    /// ロケット解除してシーン遷移
    /// </summary>
    public void Next()
    {
        // The rocket is torn down before the fade starts, whichever load path follows.
        DestroyRocket();
 
        if (faderCanvas)
        {
            faderCanvas.SetFadeLoad(GameParam.GetNextSceneName());
        }
        else
        {
            // 控えめな時間でシーン遷移させる
            Invoke("GoNextScene", 0.8f);
        }

    }

    /// <summary>
    /// ロケットリセットしてリトライ
    /// </summary>
    public void Retry()
    {

        // Stays false when no ad controller exists or the roll fails, which selects the plain
        // fade.
        bool isShowAdMob = false;

        DestroyRocket();

        AdMobCtrl admobCtrlScript = AdMobCtrl.GetInstans();

        if (admobCtrlScript)
        {
            // The int overload returns 0 to 3 (the upper bound is exclusive), so this is a
            // one-in-four chance.
            if (Random.Range(0, 4) == 0)
            {
                // 四回に一回全画面広告
                isShowAdMob = admobCtrlScript.ShowInterstitial();

                // Requests the next interstitial right after showing one.
                admobCtrlScript.RequestInterstitial();
            }
        }

        if (faderCanvas)
        {
            if (isShowAdMob)
            {
                // The ad-aware fade is chosen only when ShowInterstitial reported success.
                faderCanvas.SetFadeLoadAd(Application.loadedLevelName);
            }
            else
            {
                faderCanvas.SetFadeLoad(Application.loadedLevelName);
            }
            
        }
        else
        {
            // 控えめな時間でシーン遷移させる
            Invoke("GoRetryScene", 1.0f);
        }

    }

    /// <summary>
    /// ロケットリセットしてリトライ(広告なし)
    /// </summary>
    public void RetryNoAd()
    {
        DestroyRocket();

        if (faderCanvas)
        {
            faderCanvas.SetFadeLoad(Application.loadedLevelName);

        }
        else
        {
            // 控えめな時間でシーン遷移させる
            Invoke("GoRetryScene", 1.0f);
        }

    }

    /// <summary>
    /// ロケット解除して前のシーンへ戻る
    /// </summary>
    public void Previous()
    {
        DestroyRocket();
      
        if (faderCanvas)
        {
            // Uses the level name that GoNextScene recorded in GameParam.PreviousLevel.
            faderCanvas.SetFadeLoad(GameParam.PreviousLevel);
        }
        else
        {
            // 控えめな時間でシーン遷移させる
            Invoke("GoPreviousScene", 1.0f);
        }

    }

    /// <summary>
    /// メニューボタンを押して戻っていく
    /// </summary>
    public void Menu()
    {
        // ポーズ時でもメニューに戻れるように
        Time.timeScale = 1.0f;

        DestroyRocket();

        if (faderCanvas)
        {
            faderCanvas.SetFadeLoad(GameParam.SCENE_MENU);
        }
        else
        {
            // 控えめな時間でシーン遷移させる
            Invoke("GoMenuScene", 1.0f);
        }
    }


    /// <summary>
    /// 次のシーンへ遷移
    /// </summary>
    public void GoNextScene()
    {
        // Recorded before the load so Previous can later return to this level.
        GameParam.PreviousLevel = Application.loadedLevelName;

        GameParam.GoNextScene();
    }

    /// <summary>
    /// 前のシーンへ遷移
    /// </summary>
    private void GoPreviousScene()
    {
        GameParam.GoPreviousScene();
    }

    /// <summary>
    /// メニューシーンへ遷移
    /// </summary>
    public void GoMenuScene()
    {
        GameParam.GoMenuScene();
    }

    /// <summary>
    /// 現在のシーンを再読み込み
    /// </summary>
    public void GoRetryScene()
    {
        // シーン再読み込み
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// ツイート機能
    /// </summary>
    public void Tweet()
    {
        // Runs as a coroutine because the screenshot is written asynchronously.
        StartCoroutine(TweetRoutine());
    }

    /// <summary>
    /// スクリーンショットが書き込まれてから共有
    /// </summary>
    IEnumerator TweetRoutine()
    {
        string texturePath = "Screenshot.png";

        // 古いファイルを消し、フレームの最後に書き込まれるのを待つ
        File.Delete(Application.persistentDataPath + "/" + texturePath);
        // The old file is deleted first so the wait below cannot see a stale screenshot.
        Application.CaptureScreenshot(texturePath);
        // Polls once per frame until the file appears at the path that is then shared.
        while (!File.Exists(Application.persistentDataPath + "/" + texturePath))
        {
            yield return null;
        }

        SocialConnector.Share("MPRocket tweet test", null, Application.persistentDataPath + "/" + texturePath);
        Debug.Log(Application.persistentDataPath + "/" + texturePath);
    }

    /// <summary>
    /// 視野切替(カメラに)
    /// </summary>
    public void ChangeView()
    {
        TraceCamera tc = FindObjectOfType<TraceCamera>();
        if (tc != null)
        {
            // SwitchWideView on the scene's TraceCamera does the view change.
            tc.SwitchWideView();
        }
    }
}
