using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	/// <summary>
	/// The start: makes the first scene's objects as its scene file would, tells the engine stand-in how every scene is made,
	/// then runs frames, handing the lines read on standard input to the engine as input:
	///   tap X Y | drag X1 Y1 X2 Y2 | down X Y | move X Y | up X Y (a held pointer) | key NAME | wait SECONDS
	/// Usage: dotnet run --project player -- [--scene NAME] [--seconds N]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = GameScenes.FirstScene;
			float seconds = 10f;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--scene") scene = args[i + 1];
				else if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
			}
			using (GameScenes.StartContentServer())
			{
				EngineHost.SceneLoaded += name => Console.WriteLine("[engine] scene loaded: " + name + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
				GameScenes.Start(scene);
				// The player ends once the game has quit (Application.Quit), as a quitting app does
				if (Console.IsInputRedirected)
				{
					string line;
					while (Application.QuitCount == 0 && (line = Console.ReadLine()) != null) Run(line);
				}
				if (Application.QuitCount == 0) EngineHost.RunSeconds(seconds);
			}
			return 0;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		public static void Run(string line)
		{
			var p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0 || p[0].StartsWith("#")) return;
			Console.WriteLine("> " + line.Trim());
			switch (p[0])
			{
				case "tap": EngineHost.Tap(new Vector2(F(p[1]), F(p[2]))); break;
				case "drag": EngineHost.Drag(new Vector2(F(p[1]), F(p[2])), new Vector2(F(p[3]), F(p[4]))); break;
				case "down": EngineHost.PointerDown(new Vector2(F(p[1]), F(p[2]))); EngineHost.Step(); break;
				case "move": EngineHost.PointerMove(new Vector2(F(p[1]), F(p[2]))); EngineHost.Step(); break;
				case "up": EngineHost.PointerUp(new Vector2(F(p[1]), F(p[2]))); EngineHost.Step(); break;
				case "key" when Enum.TryParse(p[1], true, out KeyCode key): EngineHost.PressKey(key); break;
				case "wait": EngineHost.RunSeconds(F(p[1])); break;
				default: Console.WriteLine("unknown input: " + line); break;
			}
		}
	}
}
