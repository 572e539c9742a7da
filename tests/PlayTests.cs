/*
 * Plays levels through a built GameScene: either the full scene from GameScene.Build, or a
 * Boards.Open board made from rows of letters. Boards.Open takes a level index, a swap limit and
 * an optional edit of the saved game. Tests act through Swap, Drag or OnPress messages and check
 * the grid model, the player's CurrentGame and the rows that Boards.Rows reads back. After Swap
 * the tests assert at once; after Drag they first step frames with StepUntilDestroyed or
 * RunUntilStill.
 */
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Runtime;
using Example;
using GameModel;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayTests
	{
		/// <summary>
		/// InitialState is set to None before 30 frames run, and the test then builds a
		/// PlayGameContext itself. The boosters cover each case: Vertical active with 2, Horizontal
		/// active with 0, and BothLines stocked with 3 but inactive.
		/// </summary>
		[Fact]
		public void LevelOpens()
		{
			var scene = GameScene.Build(1);
			scene.MainModel.InitialState = InitialState.None;
			EngineLoop.Run(30);
			var levelModel = scene.MainModel.LevelModel;
			var descriptor = scene.MainModel.MapLevelModel.Content[1];
			var player = scene.MainModel.Player;
			player.Boosters[BoosterType.Vertical] = 2;
			player.ActivatedBoosters[BoosterType.Vertical] = true;
			player.Boosters[BoosterType.Horizontal] = 0;
			player.ActivatedBoosters[BoosterType.Horizontal] = true;
			player.Boosters[BoosterType.BothLines] = 3;
			player.ActivatedBoosters[BoosterType.BothLines] = false;
			player.CurrentGame = player.NewGame(descriptor.Id, descriptor.SwapLimit, 0);
			player.CurrentGame.CollectedItems[CellType.Red] = 0;

			// Building the context sets up the resource display: the first goal shows a red sprite
			// and the second resource text is hidden. UpdateSwapLimit writes the move label from
			// the level's limit.
			var context = new PlayGameContext(player, descriptor, levelModel);
			Assert.Equal(128, context.ItemPool.Count);
			Assert.True(levelModel.SpriteFirstResource.gameObject.activeSelf);
			Assert.Equal("fruit Red", levelModel.SpriteFirstResource.SpriteName);
			Assert.False(levelModel.TextSecondResource.gameObject.activeSelf);
			context.UpdateSwapLimit(true);
			Assert.Equal("Moves: 15", levelModel.LabelSwapLimit.text);

			var grid = context.GridModel;
			grid.GenerateBlocks();
			context.GenerateItems();
			grid.GenerateBoosters();
			// Generation must put blocks at the level's blocked cells, leave no ready-made run
			// anywhere, and leave at least nine possible moves.
			Assert.True(grid.IsBlocked(0, 6) && grid.IsBlocked(7, 6) && grid.IsBlocked(0, 7));
			Assert.False(grid.IsBlocked(1, 6) || grid.IsBlocked(0, 5));
			for (int y = 0; y < 8; y++)
				for (int x = 0; x < 8; x++)
				{
					Assert.True(grid[y, x].CellType.IsItem());
					Assert.False(grid.CheckNeighbors(x, y, grid[y, x].CellType, false, false));
				}
			Assert.True(context.MovementDetector.CountMoves(false) >= 9);
			// Only an active booster with stock becomes a board special. One Vertical is placed
			// and its count drops from 2 to 1; Horizontal has none to give, and BothLines, though
			// stocked, is not active.
			var effects = Enumerable.Range(0, 64).Select(i => grid[i / 8, i % 8].EffectType).Where(e => e != EffectType.None);
			Assert.Equal(new[] {EffectType.Vertical}, effects);
			Assert.Equal(1, player.Boosters[BoosterType.Vertical]);
			Assert.Equal(3, player.Boosters[BoosterType.BothLines]);

			// Update copies the grid into CurrentGame. A second context's grid restored from that
			// game must match the first one cell by cell.
			player.Update(grid);
			var restored = new PlayGameContext(player, descriptor, levelModel).GridModel;
			restored.RestoreGems(player.CurrentGame);
			for (int y = 0; y < 8; y++)
				for (int x = 0; x < 8; x++)
					Assert.Equal(grid[y, x], restored[y, x]);
		}

		/// <summary>
		/// The swap makes no run, so the move is not charged, the rows are unchanged, and the moved
		/// item slides back to its original position with the move-back sound.
		/// </summary>
		[Fact]
		public void SwapThatMakesNoRunSlidesBackForFree()
		{
			var scene = Boards.Open(0, 10, Boards.RedRun);
			var item = scene.FindItem(0, 0);
			NGUITools.PlayedSounds.Clear();
			scene.Swap(0, 0, 1, 0);
			Assert.Equal(10, scene.MainModel.Player.CurrentGame.SwapLimit);
			Assert.Equal(Boards.RedRun, Boards.Rows(scene));
			Assert.Equal(GridModel.GetPosition(0, 0), item.transform.localPosition);
			Assert.Contains("move back", NGUITools.PlayedSounds);
		}

		/// <summary>
		/// Simulates a tap by sending OnPress true and then false to the item's GameObject, with no
		/// movement in between.
		/// </summary>
		private static void Press(GameScene scene, int x, int y)
		{
			var item = scene.FindItem(x, y).gameObject;
			item.SendMessage("OnPress", true);
			item.SendMessage("OnPress", false);
		}

		/// <summary>
		/// The first tap selects the item, setting SelectedX to 3; a second tap on it without
		/// moving clears the selection to -1.
		/// </summary>
		[Fact]
		public void ReleasingASelectedItemWithoutMovingDeselectsIt()
		{
			var scene = Boards.Open(0, 10, Boards.RedRun);
			var grid = scene.Context.GridModel;
			Press(scene, 3, 3);
			Assert.Equal(3, grid.SelectedX);
			Press(scene, 3, 3);
			Assert.Equal(-1, grid.SelectedX);
		}

		/// <summary>
		/// On level 1 with 15 moves, dragging (1, 4) one cell right makes a red run of three. One
		/// move is used, three reds are collected, the score is three times ItemScore, and three
		/// cells are empty before refilling. After RunUntilStill the board is full again with no
		/// run left.
		/// </summary>
		[Fact]
		public void SwapThatMakesARunUsesAMoveAndTheRunGoes()
		{
			var scene = Boards.Open(1, 15, Boards.RedRun);
			var game = scene.MainModel.Player.CurrentGame;
			scene.Drag(1, 4, 1, 0);
			Boards.StepUntilDestroyed(scene);
			Assert.Equal(14, game.SwapLimit);
			Assert.Equal(3, game.CollectedItems[CellType.Red]);
			Assert.Equal(3 * MatchingController.ItemScore, game.Score);
			Assert.Equal(3, Boards.Count(scene, c => c.CellType == CellType.None));

			scene.RunUntilStill();
			var grid = scene.Context.GridModel;
			Assert.Equal("OYGB", string.Concat(Boards.Rows(scene).Skip(3).Take(4).Select(row => row[1])));
			for (int y = 0; y < 8; y++)
				for (int x = 0; x < 8; x++)
				{
					Assert.True(grid[y, x].CellType.IsItem());
					Assert.False(grid.CheckNeighbors(x, y, grid[y, x].CellType, true, false));
				}
		}

		/// <summary>
		/// The four-in-a-row swap leaves a single Horizontal special at row 4, column 1. Setting
		/// off every special and running one MatchingController.Update empties all eight cells of
		/// that row.
		/// </summary>
		[Fact]
		public void FourInARowLeavesALineSpecialThatClearsItsRow()
		{
			var scene = Boards.Open(0, 10, Boards.FourInRow);
			scene.Swap(1, 3, 0, 1);
			var grid = scene.Context.GridModel;
			Assert.Equal(EffectType.Horizontal, grid[4, 1].EffectType);
			Assert.Equal(1, Boards.Count(scene, c => c.EffectType != EffectType.None));

			grid.DestroyAllEffects();
			scene.Context.MatchingController.Update();
			Assert.Equal("........", Boards.Rows(scene)[4]);
		}

		/// <summary>
		/// The flag records that this is the first hyper colour of the game.
		/// </summary>
		[Fact]
		public void AnLMakesTheFirstHyperColourThatClearsTheColourItIsSwappedWith()
		{
			var scene = Boards.Open(0, 10, Boards.GreenL);
			scene.Swap(7, 2, 0, 1);
			var grid = scene.Context.GridModel;
			Assert.True(scene.MainModel.Player.CurrentGame.HyperColorCreated);
			// Made at the swapped corner (7,3), it fell into a cell the L left empty.
			Assert.Equal(EffectType.HyperColor, grid[5, 7].EffectType);

			// Dragging the hyper colour one cell left onto its neighbour removes every cell of
			// that neighbour's colour, as well as the hyper itself.
			var colour = grid[5, 6].CellType;
			scene.Drag(7, 5, -1, 0);
			Boards.StepUntilDestroyed(scene);
			Assert.Equal(0, Boards.Count(scene, c => c.CellType == colour || c.EffectType == EffectType.HyperColor));
		}

		/// <summary>
		/// A board opened with no possible move is reshuffled before play and is left with at least
		/// one move.
		/// </summary>
		[Fact]
		public void BoardWithoutMovesIsShuffled()
		{
			var scene = Boards.Open(0, 10, Boards.NoMoves);
			Assert.NotEqual(Boards.NoMoves, Boards.Rows(scene));
			Assert.True(scene.Context.MovementDetector.CountMoves(true) > 0);
		}

		/// <summary>
		/// Removal by tap needs both ItemRemoveOnClick and a RemoveItem booster in stock; either
		/// one alone leaves the item in place. With both, the item is destroyed, one booster is
		/// used and the mode switches off. The refill then leaves no empty cell.
		/// </summary>
		[Fact]
		public void RemoveItemOnClickNeedsTheModeArmedAndABooster()
		{
			var scene = Boards.Open(0, 10, Boards.RedRun);
			var grid = scene.Context.GridModel;
			var boosters = scene.MainModel.Player.Boosters;
			boosters[BoosterType.RemoveItem] = 0;
			grid.ItemRemoveOnClick = true;
			Press(scene, 3, 3);
			Assert.False(grid.IsDestroyed(3, 3));

			boosters[BoosterType.RemoveItem] = 1;
			grid.ItemRemoveOnClick = false;
			Press(scene, 3, 3);
			Assert.False(grid.IsDestroyed(3, 3));

			grid.ItemRemoveOnClick = true;
			Press(scene, 3, 3);
			Assert.True(grid.IsDestroyed(3, 3));
			Assert.Equal(0, boosters[BoosterType.RemoveItem]);
			Assert.False(grid.ItemRemoveOnClick);
			scene.RunUntilStill();
			Assert.Equal(0, Boards.Count(scene, c => c.CellType == CellType.None));
		}

		/// <summary>
		/// Shuffle only rearranges the items: the sorted letters match the original while the
		/// layout differs. Once IsReady is true, each view item must show its grid cell's type and
		/// sit at that cell's position.
		/// </summary>
		[Fact]
		public void ShuffleKeepsEveryItemInItsPlace()
		{
			var scene = Boards.Open(0, 10, Boards.RedRun);
			var grid = scene.Context.GridModel;
			grid.Shuffle();
			Assert.Equal(string.Concat(Boards.RedRun).OrderBy(c => c), string.Concat(Boards.Rows(scene)).OrderBy(c => c));
			Assert.NotEqual(Boards.RedRun, Boards.Rows(scene));
			while (!grid.IsReady)
				EngineLoop.Step();
			for (int y = 0; y < 8; y++)
				for (int x = 0; x < 8; x++)
				{
					var item = scene.FindItem(x, y);
					Assert.Equal(grid[y, x].CellType, item.CellType);
					Assert.Equal(GridModel.GetPosition(x, y), item.transform.localPosition);
				}
		}

		/// <summary>
		/// Three specials are written into the saved cells before opening. RestartAndCountEffects
		/// records them by type in EffectCount, and GenerateItems then places exactly that many
		/// back: two Vertical and one HyperColor.
		/// </summary>
		[Fact]
		public void RestartCountsTheSpecialsForTheNextBoard()
		{
			var scene = Boards.Open(0, 10, Boards.RedRun, game =>
			{
				game.Cells[0].EffectType = EffectType.Vertical;
				game.Cells[9].EffectType = EffectType.Vertical;
				game.Cells[20].EffectType = EffectType.HyperColor;
			});
			var effectCount = scene.MainModel.Player.CurrentGame.EffectCount;
			scene.Context.GridModel.RestartAndCountEffects(effectCount);
			Assert.Equal(2, effectCount[EffectType.Vertical]);
			Assert.Equal(1, effectCount[EffectType.HyperColor]);

			scene.Context.GenerateItems();
			Assert.Equal(2, Boards.Count(scene, c => c.EffectType == EffectType.Vertical));
			Assert.Equal(1, Boards.Count(scene, c => c.EffectType == EffectType.HyperColor));
		}
	}
}
