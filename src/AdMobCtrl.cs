/*
 * Keeps one ad controller across scenes and its interstitial. It requests an interstitial when it
 * starts and on RequestInterstitial; ShowInterstitial shows a loaded one and says whether it did.
 * isShowInterstitial stays true from the show until the ad closes.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobCtrl : MonoBehaviour {
	static AdMobCtrl instance;
	public string interstitialUnitId = string.Empty;
	public bool isShowInterstitial = false;
	private InterstitialAd interstitial;

	public static AdMobCtrl GetInstans(){
		if(instance == null){
			instance = FindObjectOfType<AdMobCtrl>();
		}
		return instance;
	}

	void Awake () {
		if(GetInstans() != this){
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		RequestInterstitial();
	}

	public void RequestInterstitial(){
		interstitial = new InterstitialAd(interstitialUnitId);
		interstitial.OnAdClosed += (sender, args) => isShowInterstitial = false;
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public bool ShowInterstitial(){
		if(interstitial != null && interstitial.IsLoaded()){
			isShowInterstitial = true;
			interstitial.Show();
			return true;
		}
		return false;
	}
}
