/*
 * Declares the platform hooks: building a platform configuration, creating a token client, and
 * loading player stats through a callback.
 */
namespace GooglePlayGames
{
    internal interface IClientImpl {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(System.IntPtr apiClient,
            System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
    }
}
