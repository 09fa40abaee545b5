namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A purchase passed to custom processing; its resolution must be recorded.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        // The product for the purchase.
        string ProductId { get; }

        // Records the developer's resolution to the purchase.
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
