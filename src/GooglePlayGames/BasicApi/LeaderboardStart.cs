namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This is an enumeration used to denote the leaderboard start
    /// being selected when displaying a leaderboard.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Indicate the leaderboard start is top scores.
        /// </summary>  
        TopScores = 1,

        /// <summary>
        /// Indicate the leaderboard start is player centered.
        /// </summary>  
        PlayerCentered = 2
    }
}
