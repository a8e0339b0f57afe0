// The example that does Unity's part: builds the scenes, runs the player loop, takes typed commands.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost.Boot();
            string line;
            while (!UnityEngine.PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
                if (!GameHost.Run(line, Console.Out)) break;
            return 0;
        }
    }
}
