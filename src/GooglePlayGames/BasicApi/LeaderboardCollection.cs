namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This is an enumeration used to denote the leaderboard collection
    /// being selected when displaying a leaderboard.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Indicate the leaderboard collection is public.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Indicate the leaderboard collection is social.
        /// </summary>
        Social = 2
    }
}
