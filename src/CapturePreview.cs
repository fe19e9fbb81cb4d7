/*
 * Shows a stage screenshot in a UI Image. Whenever RequestNum differs from the capture on show,
 * Update starts a coroutine that loads the sprite Capture/<number> from Resources. PreViewNext and
 * preViewBefore step through GameParam's scene list and read each scene name as an integer, and
 * other scripts may set RequestNum directly. A RequestNum of -1 shows only the default sprite.
 * isLoading stops a second load from starting until the current one is done.
 */
using UnityEngine;
using System.Collections;


public class CapturePreview : MonoBehaviour {

	//表示ステージ
	public int stageNum = 0;

	//起動時の画像
	public Sprite defaultSprite;

	//次のテクスチャ
	public Sprite currentSprite;

	//リクエストナンバー
	public int RequestNum;

	//画像オブジェクト
	public UnityEngine.UI.Image image;
	private ResourceRequest rq;

	//読み込みNG防止
	private bool isLoading = false;
	/// <summary>
	/// Starts at -2 so that it differs from any request at first, -1 included.
	/// </summary>
	public int CurrentNum = -2;
	
	private ScenesObject sceneObject = null;

	public GameObject LoadingIconObj;

	// Use this for initialization
	void Start()
	{
		
		sceneObject = GameParam.getSceneObjects();

		if(image == null)
		{
			image = GetComponent<UnityEngine.UI.Image>();
		}
		//スクリプトの無効化
		if(image == null)
			this.enabled = false;
			
		currentSprite = new Sprite();
		
		stageNum = 0;
		// Scene names must parse as integers, or Convert.ToInt32 throws.
		RequestNum = System.Convert.ToInt32(sceneObject.sceneInfos[stageNum].sceneName);

    }
	
	// Update is called once per frame
	void Update()
	{
	    if(!isLoading && RequestNum != CurrentNum)
	    {
	        image.sprite = defaultSprite;

	        if (LoadingIconObj)
            {
	            LoadingIconObj.SetActive(true);
	        }

			// For -1 the default sprite and loading icon stay up and no load starts. CurrentNum
			// never becomes -1, so this branch runs again every frame.
			if(RequestNum != -1)
			{
				StartCoroutine("LoadSprite",RequestNum);
			}
	    }
		
	}

	public void PreViewNext()
	{
		//次へ
		if(stageNum < sceneObject.sceneInfos.Length - 1)
		{
			stageNum++; //進める
			RequestNum = System.Convert.ToInt32(sceneObject.sceneInfos[stageNum].sceneName);
		}

	}

	/// <summary>
	/// The lower bound is 1, so stepping back stops at the second entry, and index 0 is reached
	/// only from Start.
	/// </summary>
	public void preViewBefore()
	{

		//前へ
		if(stageNum > 1) //01以外
		{
			stageNum--; //戻す
			RequestNum = System.Convert.ToInt32(sceneObject.sceneInfos[stageNum].sceneName);
		}

	}


	//スライド画像読み込み
	public IEnumerator LoadSprite(int num)
	{
		isLoading = true;
	    
	    //非同期読み込みを開始
		string loadPath = "Capture/" + num.ToString();
		
		rq = Resources.LoadAsync<Sprite>(loadPath);
		
	    while(!rq.isDone)
	    {
	        yield return new WaitForEndOfFrame();
	    }
	    
	    //読み込み完了してたら
		if(rq.asset != null)
	    {
			currentSprite = new Sprite ();
	        //セット
			currentSprite = (rq.asset as Sprite);
			image.sprite = currentSprite;
			// CurrentNum is set only when the load succeeds, so a failed load is tried again on a
			// later frame.
			CurrentNum = num;

		    if (LoadingIconObj)
            {
		        LoadingIconObj.SetActive(false);
		    }
	    }
	    else
	    {
	        Debug.Log("Load faild");
	    }


	    isLoading = false;
	    yield return null;
	}
}
