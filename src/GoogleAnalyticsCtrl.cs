/*
 * Logs a screen view when the scene starts, using either the scene name or "Stage" plus its
 * 1-based list position; if the list is missing in STAGE mode, the inspector screenName is logged.
 */
using UnityEngine;
public class GoogleAnalyticsCtrl:MonoBehaviour
{
	public SCREEN screenType;
	public enum SCREEN{
		NORMAL,
		STAGE,
	};
	public string screenName=string.Empty;
	public void Start () {
		
		if(screenType==SCREEN.NORMAL){
			screenName=Application.loadedLevelName;
		}else{
			ScenesObject  sceneObjects=GameParam.getSceneObjects();
			if(sceneObjects!=null){
				screenName="Stage"+(sceneObjects.GetSceneNo(Application.loadedLevelName)+1).ToString();
			}
		}
		GoogleAnalytics.Instance.Log(screenName);
	}
	
	void Update () {
		
	}
}
