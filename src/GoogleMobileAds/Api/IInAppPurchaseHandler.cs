namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This interface represents the In-App Purchase handler supplied by the game developer. 
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        // Called when the purchase succeed or fail.
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        // Gets the Android public key given by game console or backend.
        // The key should be base64-encoded, or the constructor will throw an exception.
        string AndroidPublicKey { get; }

        // validate the in-app purchase in iOS or if AndroidPublicKey is blank string
        bool IsValidPurchase(string sku);
    }
}
