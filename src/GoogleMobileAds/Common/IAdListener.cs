namespace GoogleMobileAds.Common
{
    // The IAdListener interface is extended by the NativeBridge.
    // These APIs are internal and should not be exposed.
    internal interface IAdListener
    {
        // Called when an ad request successfully returned an ad.
        void FireAdLoaded();

        // Called when an ad request failed.
        void FireAdFailedToLoad(string message);

        // Called when an ad is shown.
        void FireAdOpened();

        // Called when an ad is about to close.
        void FireAdClosing();

        // Called when an ad is closed.
        void FireAdClosed();

        // Called when an ad click makes the user leave the application.
        void FireAdLeftApplication();
    }
}
