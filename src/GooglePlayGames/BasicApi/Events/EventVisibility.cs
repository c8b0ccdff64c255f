namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Event visibility.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Only hidden events.
        /// </summary>
        Hidden = 1,
        
        /// <summary>
        /// Only revealed events.
        /// </summary>
        Revealed = 2,
    }
}
