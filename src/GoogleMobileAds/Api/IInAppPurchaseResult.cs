namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A completed purchase; FinishPurchase closes it out.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        // The product for the purchase
        string ProductId { get; }

        // Finishes the purchase
        void FinishPurchase();
    }
}
