namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implemented by the app to handle a purchase itself.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        // Handles the custom purchase request.
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);  
    }
}
