using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Scripts.Helper;
using Example;
using GameModel;
using UnityEngine;

namespace Tests
{
	/// <summary>
	/// Opens the example's scene on a board that a test lays out, as a saved game that the scene
	/// restores; a row is eight letters of .ROYGCBPW.
	/// </summary>
	internal static class Boards
	{
		public const string Letters = ".ROYGCBPW";

		// Diagonal stripes of six colours: no run and no move.
		public static readonly string[] NoMoves =
			{"ROYGBPRO", "OYGBPROY", "YGBPROYG", "GBPROYGB", "BPROYGBP", "PROYGBPR", "ROYGBPRO", "OYGBPROY"};

		// (1,4) moved right makes a red run of three in column 1, rows 4 to 6.
		public static readonly string[] RedRun =
			{"ROYGBPRO", "OYGBPROY", "YGBPROYG", "GBPROYGB", "BPROYGBP", "PROYGBPR", "RRYGBPRO", "OYGBPROY"};

		// (1,3) moved down makes four greens in row 4.
		public static readonly string[] FourInRow =
			{"ROYGBPRO", "OYGBPROY", "YGBPROYG", "GGPROYGB", "GPGGYGBP", "PROYGBPR", "ROYGBPRO", "OYGBPROY"};

		// (7,2) moved down makes a green L with its corner at (7,3).
		public static readonly string[] GreenL =
			{"ROYGBPRO", "OYGBPROY", "YGBPROYG", "GBPROGGB", "BPROYGBG", "PROYGBPG", "ROYGBPRO", "OYGBPROY"};

		[ModuleInitializer]
		internal static void SaveToATemporaryFolder()
		{
			Application.persistentDataPath = Directory.CreateTempSubdirectory("match3-tests").FullName;
		}

		public static string SavePath
		{
			get { return Path.Combine(Application.persistentDataPath, "fc.data"); }
		}

		/// <summary>
		/// Loads the player again as a new start of the program does.
		/// </summary>
		public static unsafe void Reload()
		{
			((delegate*<void>)typeof(SerializationHelper).TypeInitializer.MethodHandle.GetFunctionPointer())();
		}

		public static GameScene Open(int level, int swaps, string[] rows, System.Action<GameData> edit = null)
		{
			var scene = GameScene.Build(level);
			var descriptor = scene.MainModel.MapLevelModel.Content[level];
			var player = SerializationHelper.PlayerModel;
			var game = player.NewGame(descriptor.Id, swaps, 0);
			game.Cells = rows.SelectMany(row => row.Select(c => new SerializedCell {CellType = (CellType)(10 * Letters.IndexOf(c))})).ToArray();
			if (descriptor.FirstResourceType != CellType.None)
				game.CollectedItems[descriptor.FirstResourceType] = 0;
			if (edit != null)
				edit(game);
			player.SavedGames[descriptor.Id] = game;
			scene.RunUntilStill();
			return scene;
		}

		public static string[] Rows(GameScene scene)
		{
			var grid = scene.Context.GridModel;
			return Enumerable.Range(0, 8).Select(y => new string(Enumerable.Range(0, 8)
				.Select(x => Letters[(int)grid[y, x].CellType / 10]).ToArray())).ToArray();
		}

		public static int Count(GameScene scene, System.Func<SerializedCell, bool> predicate)
		{
			var grid = scene.Context.GridModel;
			return Enumerable.Range(0, 64).Count(i => predicate(grid[i / 8, i % 8]));
		}

		/// <summary>
		/// Steps until the match cycle has sent matched cells off, before anything refills them.
		/// </summary>
		public static void StepUntilDestroyed(GameScene scene)
		{
			for (int i = 0; i < GameScene.MaxFrames && scene.Context.MatchingController.Phase != Assets.Scripts.Model.MatchingPhase.WaitAfterDestroy; i++)
				EngineLoop.Step();
		}
	}
}
