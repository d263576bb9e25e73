// Stand-in for the Unity engine's Application (not the engine's code): the data folders and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>GAME_PERSISTENT_DATA_PATH when the host sets it, else PersistentData under the working folder.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");

        public static string streamingAssetsPath => Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");

        /// <summary>Raised by Quit; the host decides what quitting means.</summary>
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}
