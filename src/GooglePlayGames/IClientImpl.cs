/*
 * Platform hooks: building the token client and platform configuration, fetching player stats
 * through a native client pointer, and positioning popups by gravity.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native.PInvoke;

    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(bool reset);

        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
        
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
