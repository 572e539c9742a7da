/*
 * Parses the command line, builds the scene on the chosen level, prints the settled board, then
 * plays each swap argument and prints the board after it, skipping swaps it can't play. Last it
 * reports the result, the sounds and plugin calls recorded, and ends the engine loop; exit code 2
 * marks bad usage.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// example SAVE_FOLDER LEVEL [SWAP...]: opens the level (1 or 2) and plays each swap, such as
	/// 3,4&gt; for the item at x 3, y 4 moving right (&lt; ^ v likewise), printing the board after each.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int level;
			if (args.Length < 2 || !int.TryParse(args[1], out level) || level < 1 || level > 2)
			{
				Console.Error.WriteLine("usage: example SAVE_FOLDER LEVEL(1-2) [x,y> x,y< x,y^ x,yv ...]");
				return 2;
			}
			System.IO.Directory.CreateDirectory(args[0]);
			// Set before Build, since MainModel's player data and saves go through this path.
			Application.persistentDataPath = args[0];
			// Map content is zero-based, so level 1 opens Content[0].
			var scene = GameScene.Build(level - 1);
			// Lets the opening board settle before it is printed.
			scene.RunUntilStill();
			Console.WriteLine("Level {0} opened:", level);
			Console.WriteLine(scene.PrintBoard());

			foreach (var swap in args.Skip(2))
			{
				int x, y;
				// The last character picks the direction: '<' 0, '>' 1, '^' 2, 'v' 3; for example
				// "3,4>" gives direction 1, parts "3" and "4", dx 1 and dy 0, so items must be at
				// (3,4) and (4,4).
				var direction = swap.Length > 0 ? "<>^v".IndexOf(swap[swap.Length - 1]) : -1;
				var parts = direction >= 0 ? swap.Substring(0, swap.Length - 1).Split(',') : new string[0];
				int dx = direction == 0 ? -1 : direction == 1 ? 1 : 0, dy = direction == 2 ? -1 : direction == 3 ? 1 : 0;
				// Context is null once MainModel has ended the level, so later swaps are reported
				// and skipped.
				if (scene.Context == null || parts.Length != 2 || !int.TryParse(parts[0], out x) || !int.TryParse(parts[1], out y)
					|| scene.FindItem(x, y) == null || scene.FindItem(x + dx, y + dy) == null)
				{
					Console.WriteLine("Skipped swap '{0}': {1}", swap, scene.Context == null ? "the level has ended" : "not a swap of two items on the board");
					continue;
				}
				scene.Swap(x, y, dx, dy);
				Console.WriteLine("After {0}:", swap);
				// The swap may have ended the level, leaving no board to print.
				if (scene.Context != null)
					Console.WriteLine(scene.PrintBoard());
			}

			if (scene.MainModel.LevelWon != null)
				Console.WriteLine("Level {0} ended: {1}", level, scene.MainModel.LevelWon.Value ? "won" : "lost");
			Console.WriteLine("Sounds played: {0}", string.Join(", ", NGUITools.PlayedSounds.GroupBy(s => s).Select(g => g.Key + " x" + g.Count())));
			Console.WriteLine("Ad plugin calls: {0}", string.Join(", ", AndroidJavaClass.Calls));
			EngineLoop.ApplicationQuit();
			Console.WriteLine("Saved to {0}/fc.data", Application.persistentDataPath);
			return 0;
		}
	}
}
