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

		// The numbers after the command, or null unless there are exactly count of them.
		static float[] Numbers(string[] p, int count)
		{
			if (p.Length != count + 1) return null;
			var n = new float[count];
			for (int i = 0; i < count; i++)
				if (!float.TryParse(p[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i])) return null;
			return n;
		}

		public static void Run(string line)
		{
			var p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0 || p[0].StartsWith("#")) return;
			Console.WriteLine("> " + line.Trim());
			float[] n;
			switch (p[0])
			{
				case "tap" when (n = Numbers(p, 2)) != null: EngineHost.Tap(new Vector2(n[0], n[1])); break;
				case "drag" when (n = Numbers(p, 4)) != null: EngineHost.Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3])); break;
				case "down" when (n = Numbers(p, 2)) != null: EngineHost.PointerDown(new Vector2(n[0], n[1])); EngineHost.Step(); break;
				case "move" when (n = Numbers(p, 2)) != null: EngineHost.PointerMove(new Vector2(n[0], n[1])); EngineHost.Step(); break;
				case "up" when (n = Numbers(p, 2)) != null: EngineHost.PointerUp(new Vector2(n[0], n[1])); EngineHost.Step(); break;
				case "key" when p.Length == 2 && Array.Exists(Enum.GetNames(typeof(KeyCode)), k => k.Equals(p[1], StringComparison.OrdinalIgnoreCase)):
					EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); break;
				case "wait" when (n = Numbers(p, 1)) != null: EngineHost.RunSeconds(n[0]); break;
				default: Console.WriteLine("unknown input: " + line); break;
			}
		}
	}
}
