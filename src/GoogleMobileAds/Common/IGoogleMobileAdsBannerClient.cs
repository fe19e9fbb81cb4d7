using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Abstract the native implementation for banner views so we can have mock
    // unit tests and not make JNI calls in the Unity editor.
    // These APIs are internal and should not be exposed.
    internal interface IGoogleMobileAdsBannerClient
    {
        // Calls Android or iOS SDK to create a banner view.
        void CreateBannerView(
            string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the BannerView on the screen.
        void ShowBannerView();

        // Hides the BannerView on the screen.
        void HideBannerView();

        // Destroys the BannerView.
        void DestroyBannerView();
    }
}
