namespace GoogleMobileAds.Api
{
    // Defines the possible resolutions to a purchase.
    public enum PurchaseResolutionType
    {
        // The purchase failed and should be retried.
        Failure,

        // The purchase succeeded, so the associated resources should be delivered to the user.
        Success,

        // The purchase is canceled, so the associated resources should not be delivered to the user.
        Cancelled,

        // The purchase is invalid, so the associated resources should not be delivered to the user.
        InvalidProduct
    }
}
