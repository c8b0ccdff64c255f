namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native Ad Types
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, so its underlying value is 0.
        /// </summary>
        CustomTemplate,
    }
}
