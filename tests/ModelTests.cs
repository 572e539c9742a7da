/*
 * Checks that GameModelSerializer round-trips the player and score models, both through a byte
 * stream and through DeepClone. It also checks the PlayerModel and ScoreData rules the game relies
 * on. Equality is judged by comparing JSON dumps that include public fields, so any field lost on
 * the way shows up as a differing string. Save and Load wrap the serializer in memory streams so
 * each test works on plain byte arrays.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using GameModel;
using GameSerializer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class ModelTests
	{
		private static readonly GameModelSerializer Serializer = new GameModelSerializer();

		/// <summary>
		/// System.Text.Json skips fields unless IncludeFields is set. Without it, models that keep
		/// their state in fields would dump as nearly empty objects, and the comparisons could pass
		/// while data was lost.
		/// </summary>
		internal static string Dump(object value)
		{
			return JsonSerializer.Serialize(value, new JsonSerializerOptions { IncludeFields = true });
		}

		private static byte[] Save(object value)
		{
			var stream = new MemoryStream();
			Serializer.Serialize(stream, value);
			return stream.ToArray();
		}

		private static T Load<T>(byte[] bytes)
		{
			return (T)Serializer.Deserialize(new MemoryStream(bytes), null, typeof(T));
		}

		/// <summary>
		/// Fills each kind of member the serializer must carry: cells with effects, a blocked cell,
		/// both counting dictionaries, coins, score and the HyperColorCreated flag.
		/// </summary>
		private static GameData FilledGame(PlayerModel player)
		{
			var game = player.NewGame("level-1", 20, 0);
			game.Cells = new[]
			{
				new SerializedCell { CellType = CellType.Blue, EffectType = EffectType.HyperColor },
				new SerializedCell { CellType = CellType.HoleStone, IsBlocked = true },
				new SerializedCell { CellType = CellType.Red, EffectType = EffectType.BothLines },
			};
			game.CollectedItems[CellType.Green] = 7;
			game.EffectCount[EffectType.Vertical] = 2;
			game.Coins = 15;
			game.Score = 1234;
			game.HyperColorCreated = true;
			return game;
		}

		/// <summary>
		/// Sets every dictionary PlayerModel keeps, including a DateTime value, so a member missed
		/// by the stream or by DeepClone makes the dumps differ. SavedGames holds a second game
		/// with the same contents to cover games nested in a dictionary.
		/// </summary>
		[Fact]
		public void PlayerComesBackEqualFromStreamAndClone()
		{
			var player = new PlayerModel(true);
			player.CurrentGame = FilledGame(player);
			player.SavedGames["level-2"] = FilledGame(player);
			player.Boosters[BoosterType.RemoveItem] = 3;
			player.ActivatedBoosters[BoosterType.Hypercolor] = true;
			player.CompletedTutorials[TutorialType.Shop] = true;
			player.CoinCollectionTime["level-1"] = new DateTime(2026, 3, 4, 5, 6, 7);
			player.WinCounter["level-1"] = 2;
			player.LoseCounter["level-1"] = 1;
			player.MoneyCollected["level-1"] = 40;

			var bytes = Save(player);

			Assert.Equal(Dump(player), Dump(Load<PlayerModel>(bytes)));
			Assert.Equal(Dump(player), Dump(Serializer.DeepClone(player)));
			// Field 100 (header A0 06) of a cell holds the code of Blue, 60.
			Assert.Contains("A0-06-3C", BitConverter.ToString(bytes));
		}

		/// <summary>
		/// Row order and every ScoreRow field, including the date, must survive both the stream and
		/// DeepClone.
		/// </summary>
		[Fact]
		public void ScoreDataComesBackEqual()
		{
			var scores = new ScoreData();
			scores.Rows.Add(new ScoreRow { GameVersionCode = 1, GameId = 4, Score = 900, Date = new DateTime(2026, 1, 2) });
			scores.Rows.Add(new ScoreRow { GameVersionCode = 1, GameId = 5, Score = 300, Date = new DateTime(2026, 1, 3) });

			Assert.Equal(Dump(scores), Dump(Load<ScoreData>(Save(scores))));
			Assert.Equal(Dump(scores), Dump(Serializer.DeepClone(scores)));
		}

		[Fact]
		public void UnknownEnumCodeThrows()
		{
			// A cell whose type code 61 names no CellType.
			Assert.ThrowsAny<Exception>(() => Load<SerializedCell>(new byte[] { 0xA0, 0x06, 61 }));
		}

		/// <summary>
		/// GameIdCycle is part of the saved state: two games take ids 1 and 2, and after a round
		/// trip the next id is 3, not 1 again.
		/// </summary>
		[Fact]
		public void NewGameIdsKeepCounting()
		{
			var player = new PlayerModel(true);
			Assert.Equal(1, player.NewGame("a", 10, 0).GameId);
			Assert.Equal(2, player.NewGame("a", 10, 0).GameId);

			var loaded = Load<PlayerModel>(Save(player));
			Assert.Equal(3, loaded.NewGame("a", 10, 0).GameId);
		}

		/// <summary>
		/// Without a CurrentGame, UpdateStats records nothing. With one, wins and losses are
		/// counted under its LevelId, and the money argument is added for both: 10 + 5 + 1 = 16.
		/// </summary>
		[Fact]
		public void UpdateStatsCountsPerLevelOnlyWithAGame()
		{
			var player = new PlayerModel(true);
			player.UpdateStats(true, 10);
			Assert.Empty(player.WinCounter);

			player.CurrentGame = player.NewGame("a", 10, 0);
			player.UpdateStats(true, 10);
			player.UpdateStats(true, 5);
			player.UpdateStats(false, 1);

			Assert.Equal(2, player.WinCounter["a"]);
			Assert.Equal(1, player.LoseCounter["a"]);
			Assert.Equal(16, player.MoneyCollected["a"]);
		}

		/// <summary>
		/// A player built with the parameterless constructor and given only Shuffle is saved. After
		/// loading, UpdateAfterDeserialization adds every other BoosterTools.All entry with count 0
		/// and inactive, while Shuffle keeps 4 and stays active.
		/// </summary>
		[Fact]
		public void UpdateAfterDeserializationAddsMissingBoosters()
		{
			var player = new PlayerModel();
			player.Boosters[BoosterType.Shuffle] = 4;
			player.ActivatedBoosters[BoosterType.Shuffle] = true;

			var loaded = Load<PlayerModel>(Save(player));
			loaded.UpdateAfterDeserialization();

			Assert.Equal(BoosterTools.All.OrderBy(b => b), loaded.Boosters.Keys.OrderBy(b => b));
			Assert.Equal(4, loaded.Boosters[BoosterType.Shuffle]);
			Assert.True(loaded.ActivatedBoosters[BoosterType.Shuffle]);
			Assert.Equal(0, loaded.Boosters[BoosterType.Vertical]);
			Assert.False(loaded.ActivatedBoosters[BoosterType.Vertical]);
		}

		/// <summary>
		/// A 2 × 3 board whose cell at (y, x) has type code 10 × (y × 3 + x + 1), giving codes 10
		/// to 60, and whose second row is blocked, so the stored array can be checked for row-major
		/// order.
		/// </summary>
		private class Board : IGridModel
		{
			public int Height { get { return 2; } }
			public int Width { get { return 3; } }
			public SerializedCell this[int y, int x]
			{
				get { return new SerializedCell { CellType = (CellType)(10 * (y * 3 + x + 1)), IsBlocked = y == 1 }; }
			}
		}

		/// <summary>
		/// Update is ignored while there is no CurrentGame. With a game, cells are stored at y ×
		/// Width + x: index 4 is (1, 1) with code 50, expected to be Cyan. Index 2 is (0, 2) and
		/// unblocked; index 3 is (1, 0), the first blocked cell.
		/// </summary>
		[Fact]
		public void UpdateCopiesTheBoardRowByRow()
		{
			var player = new PlayerModel(true);
			player.Update(new Board());
			player.CurrentGame = player.NewGame("a", 10, 0);
			player.Update(new Board());

			var cells = player.CurrentGame.Cells;
			Assert.Equal(6, cells.Length);
			Assert.Equal(CellType.Cyan, cells[1 * 3 + 1].CellType);
			Assert.False(cells[2].IsBlocked);
			Assert.True(cells[3].IsBlocked);
		}

		/// <summary>
		/// Setting GameIdCycle to id - 1 makes NewGame hand out exactly id.
		/// </summary>
		private static GameData Game(int version, int id, long score)
		{
			var player = new PlayerModel(true) { GameIdCycle = id - 1 };
			var game = player.NewGame("a", 10, 0);
			game.GameVersionCode = version;
			game.Score = score;
			return game;
		}

		/// <summary>
		/// A zero score is not recorded. Ten games with scores 100 to 1000 fill the table, and a
		/// score of 50 is too low to enter. Game 3 scoring 5000 replaces its own row and moves to
		/// the top instead of adding an eleventh row. A version 2 game with score 1 ranks ahead of
		/// every version 1 row and pushes out game 1, the lowest at 100.
		/// </summary>
		[Fact]
		public void SetupMaxKeepsTheTenBest()
		{
			var scores = new ScoreData();
			scores.SetupMax(Game(1, 1, 0));
			Assert.Empty(scores.Rows);

			for (int id = 1; id <= 10; id++)
				scores.SetupMax(Game(1, id, id * 100));
			scores.SetupMax(Game(1, 11, 50));
			Assert.Equal(10, scores.Rows.Count);
			Assert.DoesNotContain(scores.Rows, r => r.GameId == 11);

			scores.SetupMax(Game(1, 3, 5000));
			Assert.Equal(3, scores.Rows[0].GameId);
			Assert.Equal(10, scores.Rows.Count);

			scores.SetupMax(Game(2, 12, 1));
			Assert.Equal(12, scores.Rows[0].GameId);
			Assert.Equal(10, scores.Rows.Count);
			Assert.DoesNotContain(scores.Rows, r => r.GameId == 1);
		}
	}
}
