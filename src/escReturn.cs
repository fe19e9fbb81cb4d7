/*
 * Handles the Escape (Android back) key in one of three modes: fade to a named scene, quit, or
 * open the in-game menu.
 */
using UnityEngine;

public class escReturn : MonoBehaviour {
	public FaderCanvas fader;
	public RetryButton retryButton;
	
	public enum RETURN_MODE{
		SCENE,
		QUIT,
		INGAME,
		NUM_OF_ENUM,
	};
	public RETURN_MODE returnMode = RETURN_MODE.SCENE;
	public string sceneNameToReturn = string.Empty;
	
	void Start () {
	
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			
			// SCENE mode does nothing unless both a fader and a target scene name are set.
			if(fader != null && returnMode == RETURN_MODE.SCENE
				&& sceneNameToReturn != string.Empty){
				fader.SetFadeLoad(sceneNameToReturn);
			}
			else if(returnMode == RETURN_MODE.QUIT ){
				// The interstitial is requested just before Application.Quit, with no wait for it
				// to close.
				AdMobCtrl admobCtrl = AdMobCtrl.GetInstans();
				if(admobCtrl != null){
					admobCtrl.ShowInterstitial();
				}
				Application.Quit();
			}
			else if (retryButton != null && returnMode == RETURN_MODE.INGAME){
				retryButton.Menu();
			}
		}
	
	}
}
