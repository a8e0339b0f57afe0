// Stand-in for Unity's Application, Cursor and SceneManager, written from the game's calls.
using System;
using System.IO;

namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        /// <summary>
        /// The value is only stored here, whereas Unity also locks the system cursor.
        /// </summary>
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>The data folder: GAME_DATA_DIR, else ./gamedata.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "gamedata" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static int loadedLevel { get { return PlayerLoop.LoadedLevel; } }
        public static string loadedLevelName { get { return PlayerLoop.LoadedLevelName; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(int index) { PlayerLoop.RequestLoad(index); }

        public static void Quit() { PlayerLoop.QuitRequested = true; }

        /// <summary>
        /// Only prints the URL, whereas Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { PlayerLoop.RequestLoad(sceneBuildIndex); }
    }
}
