// A fresh start of the game for one test: its own data folder, a seeded Random, the host's scenes.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    sealed class GameRun : IDisposable
    {
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public GameRun(bool steam = false, int seed = 1)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("STEAM_OFFLINE", steam ? null : "1");
            Boot(seed);
        }

        /// <summary>Starts the game again on the same data folder, as a player's next start.</summary>
        public void Boot(int seed = 1)
        {
            UnityEngine.Random.InitState(seed);
            GameHost.Boot();
        }

        public void Do(string command) { GameHost.Run(command, TextWriter.Null); }

        public static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            return go ? go.GetComponent<T>() : null;
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
