namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///  Describes the source of data to be loaded.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Returns local (device cached) data when available otherwise returns remote data.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Returns the remote (online) copy of the requested data.  In this mode if a device if
        /// offline the fetch call will fail.
        /// </summary>
        ReadNetworkOnly = 1,
    };
}
