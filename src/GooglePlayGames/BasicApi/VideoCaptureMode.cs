namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The different states in which video capture can be set.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Video capture is captured to a file with the caller supplying the file path.
        /// </summary>
        File = 0, /*Java: CAPTURE_FILE*/

        /// <summary>
        /// Video capture is captured into a platform buffer.
        /// </summary>
        Stream = 1, /*Java: CAPTURE_STREAM*/

        /// <summary>
        /// An unknown capture mode is set.
        /// </summary>
        Unknown = -1, /*Java: CAPTURE_UNKNOWN*/
    }
}
