namespace GoogleMobileAds.Api
{

    /// <summary>
    /// Contains the response returned by the InAppPurchasehandler.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        // Gets the product id associated with purchase/
        string ProductId { get; }

        /// <summary>
        /// Marks the purchase as consumed -- call this when your app states the item purchased
        /// is consumable and should be made immediately available again (e.g. ammo refills for
        /// a shooter game, etc.)
        /// For nonconsumable items, your app can choose to consume this twice, the second time
        /// as a NOP (e.g. symmetry with the consumable case), or can call ReportCompletion twice,
        /// which should be a no-op.
        /// Only valid for Android, where the restriction is that the items purchased are managed
        /// products, impulse purchase (BILLING_TYPE_MANAGED inapps). For security reasons, 
        /// consumeable products must be acknowledged this way.
        /// </summary>
        void FinishPurchase();
    }
}
