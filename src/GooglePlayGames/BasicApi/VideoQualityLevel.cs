namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///  Video quality levels.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Low video quality
        /// </summary>
        SD = 0, /*Java: QUALITY_SD*/

        /// <summary>
        /// Normal video quality
        /// </summary>
        HD = 1, /*Java: QUALITY_HD*/

        /// <summary>
        /// High video quality
        /// </summary>
        XHD = 2, /*Java: QUALITY_XHD*/

        /// <summary>
        /// Highest video quality
        /// </summary>
        FullHD = 3, /*Java: QUALITY_FULLHD*/

        // An unknown level
        Unknown = -1, /*Java: QUALITY_UNKNOWN*/
    }
}
