namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Validation hooks for purchases handled by the default flow, including the public key used to
    /// check them.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        // Processes the purchase.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        // Determines whether a SKU is a valid purchase.
        bool IsValidPurchase(string sku);

        // Specifies an Android public key is used for validation of purchases.
        string AndroidPublicKey { get; }
    }
}
