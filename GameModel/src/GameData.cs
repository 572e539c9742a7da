/*
 * Holds the protobuf-serialized state of one game: level, limits, score, collected items, coins,
 * effect counts and a flat copy of the board. Both constructors leave the dictionaries and the
 * cell array empty rather than null. The internal one also records the version, id, level and
 * limits, with the score at zero. SetupCells copies a grid into Cells row by row.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
	[ProtoContract]
	public class GameData
	{
		[ProtoMember(1)]
		public int GameVersionCode;
		[ProtoMember(100)]
		public int GameId;
		[ProtoMember(200)]
		public string LevelId;
		[ProtoMember(300)]
		public int SwapLimit;
		[ProtoMember(400)]
		public float TimeLimit;
		[ProtoMember(500)]
		public long Score;

		[ProtoMember(550)]
		public Dictionary<CellType, int> CollectedItems;

		[ProtoMember(575)]
		public int Coins;

		[ProtoMember(600)]
		public Dictionary<EffectType, int> EffectCount;

		[ProtoMember(700)]
		public SerializedCell[] Cells;

		[ProtoMember(800)]
		public bool HyperColorCreated;

		public GameData()
		{
			EffectCount = new Dictionary<EffectType, int>();
			Cells = new SerializedCell[0];
			CollectedItems = new Dictionary<CellType, int>();
		}

		internal GameData(int gameVersionCode, int gameId, string levelId, int swapLimit, float timeLimit)
		{
			GameId = gameId;
			LevelId = levelId;
			GameVersionCode = gameVersionCode;
			SwapLimit = swapLimit;
			TimeLimit = timeLimit;
			Score = 0;
			EffectCount = new Dictionary<EffectType, int>();
			CollectedItems = new Dictionary<CellType, int>();
			Cells = new SerializedCell[0];
		}

		public void SetupCells(IGridModel gridModel)
		{
			if (gridModel == null)
				return;
			var w = gridModel.Width;
			var h = gridModel.Height;
			// The array is reallocated only when the board size changes; a 9x8 grid needs 72
			// cells.
			if (Cells.Length != w*h)
				Cells = new SerializedCell[w*h];
			for (int y = 0; y < h; ++y)
				for (int x = 0; x < w; ++x)
				{
					// Row-major order: cell y=2, x=3 on a width-8 board lands at index 19.
					Cells[y*w+x] = gridModel[y, x];
				}
		}
	}
}
