namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender Specifications
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default value 0.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
