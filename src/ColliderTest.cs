/*
 * Draws a growing pointer line from the stage preview to the StageButton picked last, whether a 3D
 * trigger entering this collider or SetStage picked it. Picks are ignored until startTime has
 * counted down. ResetHit restarts that countdown at 0.9 seconds, clears the target and sets the
 * preview to show its default sprite. LateUpdate grows the line over lengthTime seconds: first
 * from a point above the preview toward a middle point, then from that point to the button, with
 * pointSprite kept at the tip.
 */
using UnityEngine;

public class ColliderTest : MonoBehaviour {


	public CapturePreview cap;
	public LineRenderer lineRenderer;

	private Transform targetTrans;
	//長さ　進捗
	public float lengthPer = 0;
	
	//マージン
	public Vector3 shiftTransBegin = new Vector3(0,14,0);
	public Vector3 shiftTransMid = new Vector3(0,40,0);
	public Vector3 shiftTransEnd = new Vector3(-8,-8,0);

	//伸びる時間
	public float lengthTime = 0.3f;
	/// <summary>
	/// Update counts this down, and picks are taken once it drops below zero.
	/// </summary>
	private float startTime = 0.3f; //開始時間

	private bool isStarted = false;
	public GameObject pointSprite; //ポイントになってるスプライト


	// Use this for initialization
	void Start ()
	{	

		//CapturePreviewの取得
		if(cap == null)
		{
			cap = (CapturePreview)FindObjectOfType(typeof(CapturePreview));
		}

		//スクリプトの無効化
		if(cap == null)
			this.enabled = false;

		lineRenderer.enabled = false;
		lineRenderer.SetVertexCount(4);

	}
	public void ResetHit()
	{
		startTime = 0.9f;
		isStarted = false;
		targetTrans = null;
		
		if (cap != null)
			cap.RequestNum = -1;
	}

	// Update is called once per frame
	void Update()
	{
		
		if(isStarted == false)
		{
			startTime -= Time.deltaTime;
			 
			if(startTime < 0.0f)
			{
				isStarted = true;
			}
		}
		
	}


	//位置などの更新
	private void LateUpdate()
	{
		// With no target, at start and after ResetHit, the line and pointer stay hidden.
		if(targetTrans == null)
		{
			lineRenderer.enabled = false;
			if(pointSprite)
				pointSprite.SetActive(false);
		}
		else
		{
			// A new pick sets lengthPer back to 0, so the line grows again from the preview; the
			// cap at 1 keeps the finished line in place.
			lengthPer += Time.deltaTime / lengthTime;
			if(lengthPer > 1.0f)
				lengthPer = 1.0f;
			lineRenderer.enabled = true;

			if(lengthPer <= 0.5f)
			{
				Vector3 beginPos = cap.transform.TransformPoint(shiftTransBegin);
				lineRenderer.SetPosition(0,beginPos);
				Vector3 endPos = cap.transform.TransformPoint(shiftTransMid);

				// Example: at lengthPer 0.25 the tip is halfway from the begin point to the middle
				// point. Points 2 and 3 sit slightly further on (factor 2.01), so the last
				// segments are tiny.
				Vector3 per0Pos = ((endPos - beginPos) * lengthPer * 2) + beginPos;
				Vector3 per100Pos = ((endPos - beginPos) * lengthPer * 2.01f) + beginPos;
			
				lineRenderer.SetPosition(1,per0Pos);
				lineRenderer.SetPosition(2,per100Pos);
				lineRenderer.SetPosition(3,per100Pos);

				if(pointSprite)
				{
					pointSprite.SetActive(true);
					pointSprite.transform.position = per0Pos;
				}


			}
			else if(lengthPer > 0.5f)
			{
				Vector3 beginPos = cap.transform.TransformPoint(shiftTransBegin);
				lineRenderer.SetPosition(0,beginPos);
				
				Vector3 midPos = cap.transform.TransformPoint(shiftTransMid);
				lineRenderer.SetPosition(1,midPos);
				
				// The line runs 1% past the middle point before it turns toward the button.
				Vector3 cutLinePos = ((midPos - beginPos) * 1.01f) + beginPos;
				lineRenderer.SetPosition(2,cutLinePos);
				
				// Maps lengthPer 0.5–1 onto 0–1: at 0.75 the tip is halfway from the middle point
				// to the button's shiftTransEnd offset.
				float tmp = (lengthPer - 0.5f) * 2f;
				Vector3 finalPos = ((targetTrans.TransformPoint(shiftTransEnd) -  midPos) * tmp) + midPos;
				
				lineRenderer.SetPosition(3,finalPos);

				if(pointSprite)
				{
					pointSprite.SetActive(true);
					pointSprite.transform.position = finalPos;
				}
			}
		}

	}



	public void OnTriggerEnter(Collider other)
	{
		StageButton stageButton = other.GetComponentInChildren<StageButton>();
		if(stageButton != null && isStarted)
		{
			// The button's scene name must parse as an integer. It becomes the preview's request,
			// which the preview loads on its next Update.
			cap.RequestNum = System.Convert.ToInt32(stageButton.nextSceneName);
			targetTrans = stageButton.transform;
			lengthPer = 0;
			stageButton.AnimationStartImidiate();

            SoundManager.Instance.PlaySE(SE.Menu_hover);
		}
	}

    /// <summary>
    /// Does the same as a trigger pick, for callers that pick a button directly instead of by
    /// collision.
    /// </summary>
    public void SetStage(StageButton stageButton)
    {
        if (stageButton != null && isStarted)
        {
            cap.RequestNum = System.Convert.ToInt32(stageButton.nextSceneName);
            targetTrans = stageButton.transform;
            lengthPer = 0;
            stageButton.AnimationStartImidiate();

            SoundManager.Instance.PlaySE(SE.Menu_hover);
        }
    }

}
