/*
 * Changes scenes through a fade animator and a SceneJumper. The ad path triggers OutAd and starts
 * waitAction. After one second, waitAction shows the text object, waits for the interstitial to
 * close, then waits for a key, touch or left click before jumping. The other setters trigger Out,
 * and all of them except the save-delete fade also move to the muteSS snapshot over 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class FaderCanvas : MonoBehaviour {

	public Animator faderPanelAnimator; //フェーダーアニメの取得
	public SceneJumper sceneJumper; 
	public GameObject saveDeleteText;
	private bool isAction;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// isAction is cleared and set again every frame, so waitAction sees only input from the
		// current frame.
		isAction = false;

		if (Input.anyKeyDown)
			isAction = true;

		if (Input.touchCount > 0)
			isAction = true;

		if (Input.GetMouseButtonDown (0))
			isAction = true;

		

	}

	public void SetSaveDeleteFade()
	{
		if(sceneJumper)
		{
			sceneJumper.nextScene = string.Empty;
			sceneJumper.nextSceneNum = 0;
		}
		if(faderPanelAnimator)
		{
			faderPanelAnimator.SetTrigger("Out");
		}

		if(saveDeleteText)
		{
			saveDeleteText.SetActive(true);
		}
	}

	public  void SetFadeLoad(string sceneName)
	{
		if(sceneJumper)
		{
			sceneJumper.nextScene = sceneName;
		}
		if(faderPanelAnimator)
		{
			faderPanelAnimator.SetTrigger("Out");
		}
        SoundManager.Instance.muteSS.TransitionTo(1.5f);
    }

	public void SetFadeLoadAd(string sceneName)
	{
		if(sceneJumper)
		{
			sceneJumper.nextScene = sceneName;
		}
		if(faderPanelAnimator)
		{
			faderPanelAnimator.SetTrigger("OutAd");
		}
		SetWaitAction();
        SoundManager.Instance.muteSS.TransitionTo(1.5f);
    }

	//シーン読み込み
	public  void SetFadeLoadDefault()
	{
		if(faderPanelAnimator)
		{
			faderPanelAnimator.SetTrigger("Out");
		}
        SoundManager.Instance.muteSS.TransitionTo(1.5f);
    }

    //アクション取得
    public void SetWaitAction()
	{
		StartCoroutine(waitAction());
	}

	IEnumerator waitAction()
	{
        
		yield return new WaitForSeconds(1);
		if(saveDeleteText)
			saveDeleteText.SetActive(true);
		
		AdMobCtrl admob = AdMobCtrl.GetInstans();
		// The input wait begins only after the interstitial closes, so the jump needs an input
		// made once the ad is gone.
		while(admob.isShowInterstitial)
		{
			yield return new WaitForEndOfFrame();
		}
		while(isAction == false)
		{
			yield return new WaitForEndOfFrame();
		}
		

		sceneJumper.jumpNextScene();
		yield return null;
	}
}
