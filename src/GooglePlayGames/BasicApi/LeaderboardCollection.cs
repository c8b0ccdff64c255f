namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        ///  Scores from all players
        /// </summary>
        Public = 1,

        /// <summary>
        /// Scores shared in the player's social network
        /// </summary>
        Social = 2,
    };
}
