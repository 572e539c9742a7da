/*
 * Runs a whole session from an empty save. It opens the first level, plays a move, saves on quit
 * and restores, then plays a won and a lost level, and finally checks the saved counters.
 * FindRedMove and HasRedRun search the rendered rows for a swap that makes three reds in a line.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Helper;
using Example;
using GameModel;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		/// <summary>
		/// Looks for three 'R' in a line, rightward or downward. The x &lt; 6 and y &lt; 6 checks
		/// keep x + 2 and y + 2 inside the 8 × 8 grid.
		/// </summary>
		private static bool HasRedRun(char[][] rows)
		{
			for (int y = 0; y < 8; y++)
				for (int x = 0; x < 8; x++)
					if (rows[y][x] == 'R' && (x < 6 && rows[y][x + 1] == 'R' && rows[y][x + 2] == 'R'
						|| y < 6 && rows[y + 1][x] == 'R' && rows[y + 2][x] == 'R'))
						return true;
			return false;
		}

		/// <summary>
		/// A swap of two neighbours that makes a red run: (x, y, dx, dy).
		/// </summary>
		private static int[] FindRedMove(GameScene scene)
		{
			// Each candidate swap is tried on a fresh copy of the rows so that the real board
			// stays untouched. Only right and down neighbours are tried, which still covers every
			// adjacent pair once.
			var rows = Boards.Rows(scene).Select(row => row.ToCharArray()).ToArray();
			for (int y = 0; y < 8; y++)
				for (int x = 0; x < 8; x++)
					foreach (var d in new[] {new[] {1, 0}, new[] {0, 1}})
					{
						if (x + d[0] > 7 || y + d[1] > 7)
							continue;
						var swapped = rows.Select(row => (char[])row.Clone()).ToArray();
						swapped[y][x] = rows[y + d[1]][x + d[0]];
						swapped[y + d[1]][x + d[0]] = rows[y][x];
						if (HasRedRun(swapped))
							return new[] {x, y, d[0], d[1]};
					}
			return null;
		}

		/// <summary>
		/// With no save, Build(1) opens fruits-2 and stores the same GameData object in SavedGames.
		/// </summary>
		[Fact]
		public void MainModelOpensPlaysSavesAndEndsALevel()
		{
			File.Delete(Boards.SavePath);
			Boards.Reload();
			var scene = GameScene.Build(1);
			// A board with a red move; the default seed's has none.
			Random.InitState(1);
			scene.RunUntilStill();
			var game = scene.MainModel.Player.CurrentGame;
			Assert.Equal("fruits-2", game.LevelId);
			Assert.Same(game, scene.MainModel.Player.SavedGames["fruits-2"]);
			Assert.Equal("Moves: 15", scene.MainModel.LevelModel.LabelSwapLimit.text);
			Assert.True(scene.Context.GridModel.IsBlocked(7, 7));

			var move = FindRedMove(scene);
			var before = Boards.Rows(scene);
			scene.Swap(move[0], move[1], move[2], move[3]);
			Assert.NotEqual(before, Boards.Rows(scene));
			Assert.Equal(14, game.SwapLimit);
			Assert.True(game.CollectedItems[CellType.Red] >= 3);
			// The goal label pads the red count to two characters before "/12".
			Assert.Equal(string.Format("{0,2}/12", game.CollectedItems[CellType.Red]), scene.MainModel.LevelModel.TextFirstResource.text);

			var board = Boards.Rows(scene);
			// ApplicationQuit saves the game. After a reload, a new scene must show the same board
			// with 14 moves left.
			EngineLoop.ApplicationQuit();
			Boards.Reload();
			scene = GameScene.Build(1);
			scene.RunUntilStill();
			Assert.Equal(board, Boards.Rows(scene));
			Assert.Equal(14, scene.MainModel.Player.CurrentGame.SwapLimit);

			// The last swap: a won level without goals lets its special go off first, a lost one ends.
			NGUITools.PlayedSounds.Clear();
			// Level 0 is recorded under fruits-1 and level 1 under fruits-2, each opened here with
			// a single move.
			scene = Boards.Open(0, 1, Boards.RedRun, g => g.Cells[0].EffectType = EffectType.Vertical);
			scene.Swap(1, 4, 1, 0);
			Assert.True(scene.MainModel.LevelWon);
			Assert.Contains("vertical", NGUITools.PlayedSounds);
			scene = Boards.Open(1, 1, Boards.RedRun);
			scene.Swap(1, 4, 1, 0);
			Assert.False(scene.MainModel.LevelWon);
			Assert.Null(scene.Context);

			// Finishing a level counts the win or loss under its id and leaves no saved game
			// behind.
			Boards.Reload();
			var player = SerializationHelper.PlayerModel;
			Assert.Equal(1, player.WinCounter["fruits-1"]);
			Assert.Equal(1, player.LoseCounter["fruits-2"]);
			Assert.Empty(player.SavedGames);
		}
	}
}
