// The start: `dotnet run --project play [scene]` loads the Title scene (or the named one) and runs the
// commands read from standard input, one a line, until its end or Application.Quit. An end of the input
// is the player leaving the game: the app goes to the background, as on a phone.
using System;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Start(args.Length > 0 ? args[0] : "Title");
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null) Host.Run(line);
            if (!Application.QuitRequested) FrameLoop.Pause(true);
        }
    }
}
