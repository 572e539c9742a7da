/*
 * Stores a player's saved progress as a protobuf contract: current and saved games, level
 * progress, coins, booster stock, settings, tutorials, and per-level win, loss and coin tallies. A
 * new profile comes from PlayerModel(true), which sets defaults and fills every booster slot.
 * After deserialization, UpdateAfterDeserialization fills the same slots for boosters missing from
 * the stored data. NewGame hands out increasing game ids. Update copies the board into
 * CurrentGame. UpdateStats adds a finished game's result to counters keyed by its level id.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
	[ProtoContract]
	public class PlayerModel
	{
		public const int GameVersionCode = 1;

		public const int SerialVersionCode = 1;

		[ProtoMember(100)]
		public int ModelVersionCode;

		[ProtoMember(200)]
		public int GameIdCycle;

		[ProtoMember(300)]
		public GameData CurrentGame;

		[ProtoMember(305)]
		public Dictionary<string, GameData> SavedGames;

		[ProtoMember(310)]
		public int LevelUnlocked;
		
		[ProtoMember(320)]
		public int LevelConsumed;

		[ProtoMember(400)]
		public int Coins;
		
		[ProtoMember(410)]
		public int CoinScore;
		
		[ProtoMember(420)]
		public Dictionary<string, DateTime> CoinCollectionTime;

		[ProtoMember(500)]
		public Dictionary<BoosterType, int> Boosters;
		
		[ProtoMember(510)]
		public Dictionary<BoosterType, bool> ActivatedBoosters;

		[ProtoMember(600)]
		public bool HintsOn;

		[ProtoMember(700)]
		public bool MusicOn;

		[ProtoMember(710)]
		public bool SoundOn;

		[ProtoMember(800)]
		public bool DisabledVote;

		[ProtoMember(810)]
		public bool CastedVote;

		[ProtoMember(1000)]
		public double PlayTimeSeconds;

		[ProtoMember(1100)]
		public Dictionary<TutorialType, bool> CompletedTutorials;
		
		[ProtoMember(2000)]
		public int Code1;
		
		[ProtoMember(2001)]
		public int Code2;
		
		[ProtoMember(2002)]
		public int Code3;
		
		[ProtoMember(3000)]
		public Dictionary<string, int> WinCounter;
		
		[ProtoMember(3010)]
		public Dictionary<string, int> LoseCounter;
		
		[ProtoMember(3020)]
		public Dictionary<string, int> MoneyCollected;

		public PlayerModel()
		{
			SavedGames = new Dictionary<string, GameData>();
			Boosters = new Dictionary<BoosterType, int>();
			ActivatedBoosters = new Dictionary<BoosterType, bool>();
			CoinCollectionTime = new Dictionary<string, DateTime>();
			CompletedTutorials = new Dictionary<TutorialType, bool>();
			WinCounter = new Dictionary<string, int>();
			LoseCounter = new Dictionary<string, int>();
			MoneyCollected = new Dictionary<string, int>();
		}

		/// <summary>
		/// With false, every field keeps its default value, leaving all dictionaries null.
		/// </summary>
		public PlayerModel(bool initializeNew)
		{
			if (!initializeNew)
				return;
			
			ModelVersionCode = 1;
			HintsOn = true;
			MusicOn = true;
			SoundOn = true;
			CurrentGame = null;
			SavedGames = new Dictionary<string, GameData>();
			Boosters = new Dictionary<BoosterType, int>();
			ActivatedBoosters = new Dictionary<BoosterType, bool>();
			CoinCollectionTime = new Dictionary<string, DateTime>();
			CompletedTutorials = new Dictionary<TutorialType, bool>();
			WinCounter = new Dictionary<string, int>();
			LoseCounter = new Dictionary<string, int>();
			MoneyCollected = new Dictionary<string, int>();
			FillBoosters();
		}

		public void UpdateAfterDeserialization()
		{
			FillBoosters();
		}

		/// <summary>
		/// Adds missing entries only, so stored values survive; a stored Boosters of {Shuffle: 3}
		/// ends with Shuffle at 3 and the six other types at 0.
		/// </summary>
		private void FillBoosters()
		{
			foreach (var type in BoosterTools.All)
			{
				if (!Boosters.ContainsKey(type))
					Boosters.Add(type, 0);
				if (!ActivatedBoosters.ContainsKey(type))
					ActivatedBoosters.Add(type, false);
			}
		}

		public GameData NewGame(string levelId, int swapLimit, float timeLimit)
		{
			// Pre-increment: with GameIdCycle at 4, the new game gets id 5 and the counter stays
			// at 5. The result is not assigned to CurrentGame here.
			return new GameData(GameVersionCode, ++GameIdCycle, levelId, swapLimit, timeLimit);
		}

		public void Update(IGridModel gridModel)
		{
			if (CurrentGame == null)
				return;
			CurrentGame.SetupCells(gridModel);
		}

		public void UpdateStats(bool win, int coins)
		{
			if (CurrentGame == null)
				return;
			// Wins and losses for one level go to separate dictionaries, but coins from both add
			// into MoneyCollected.
			var dict = win ? WinCounter : LoseCounter;
			int count;
			var key = CurrentGame.LevelId;
			// A level's first result inserts 1, and later ones add one each.
			if (!dict.TryGetValue(key, out count))
				dict.Add(key, 1);
			else
				dict[key] = count + 1;
			if (!MoneyCollected.TryGetValue(key, out count))
				MoneyCollected.Add(key, coins);
			else
				MoneyCollected[key] = count + coins;
		}
	}
}
