namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///  Where the user should start the score list.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Start from the top of the leaderboard.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Start from the page containing the current user's score.
        /// </summary>
        PlayerCentered = 2
    };
}
