namespace GoogleMobileAds.Api
{
    // Defines user genders.
    public enum Gender
    {
        /// <summary>
        /// Unknown is the first member and so the default value.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
