namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This is an enumeration used to denote the leaderboard timespan
    /// being selected when displaying a leaderboard.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Indicate the leaderboard timespan is daily.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Indicate the leaderboard timespan is weekly.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Indicate the leaderboard timespan is all time.
        /// </summary>
        AllTime = 3
    }
}
