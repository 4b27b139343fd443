/*
 * Picks the Play Games client the plugin runs on. Inside the Unity editor it returns a
 * DummyClient. On every other platform it returns a NativeClient built from the given
 * configuration over an AndroidClient.
 */
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using GooglePlayGames.OurUtils;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// Factory class to create platform appropriate Client instances.
    /// </summary>
    class PlayGamesClientFactory
    {
        internal static GooglePlayGames.BasicApi.IPlayGamesClient
            GetPlatformPlayGamesClient(PlayGamesClientConfiguration config)
        {
            // The editor check comes first, so play in the editor never reaches the native Android
            // path.
            if (Application.isEditor)
            {
                OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }
            else
            {
                OurUtils.Logger.d("Creating Android IPlayGamesClient Client");
                return new GooglePlayGames.Native.NativeClient(config, new AndroidClient());
            }
        }
    }
}
