namespace GoogleMobileAds.Api
{
    // Defines where the view should be anchored.
    public enum AdPosition
    {
        /// <summary>
        /// Top is the anchor the menu banner uses.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
