// A fresh start of the game for one test: its own data folder, a seeded Random, the host's scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

        /// <summary>Starts the game again on the same data folder, as a player's next start (a new process: the game's statics as they began).</summary>
        public void Boot(int seed = 1)
        {
            ResetStatics();
            UnityEngine.Random.InitState(seed);
            GameHost.Boot();
        }

        static List<(FieldInfo field, object value)> statics;

        static void ResetStatics()
        {
            if (statics == null)
            {
                statics = new List<(FieldInfo, object)>();
                foreach (Type type in typeof(Player).Assembly.GetTypes())
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters) statics.Add((f, f.GetValue(null)));
                return;
            }
            foreach (var (field, value) in statics)
            {
                if (value is IList list && !(value is Array)) list.Clear();
                field.SetValue(null, value);
            }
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
