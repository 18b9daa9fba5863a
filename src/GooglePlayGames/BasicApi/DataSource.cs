namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This is an enumeration used to denote the datasource when fetching
    /// event and quest information.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Indicate a preference for cached data.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Indicate a preference for fresh data from the network.
        /// </summary>
        ReadNetworkOnly = 1
    }
}
