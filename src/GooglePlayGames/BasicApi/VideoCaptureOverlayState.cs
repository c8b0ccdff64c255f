namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// List the different states in which the video capture overlay can be set.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// State shown is set after the capture overlay is shown.
        /// </summary>
        Shown = 1, /*Java: OVERLAY_STATE_SHOWN*/

        /// <summary>
        /// State started is set after the capture overlay user requests
        /// capture to begin.
        /// </summary>
        Started = 2, /*Java: OVERLAY_STATE_STARTED*/

        /// <summary>
        /// State stopped is set after the capture overlay user requests
        /// capture to end.
        /// </summary>
        Stopped = 3, /*Java: OVERLAY_STATE_STOPPED*/

        /// <summary>
        /// State set after the capture overlay user requests the overlay
        /// to dismissed.
        /// </summary>
        Dismissed = 4, /*Java: OVERLAY_STATE_DISMISSED*/

        /// <summary>
        /// Unknown capture overlay state.
        /// </summary>
        Unknown = -1,
    }
}
