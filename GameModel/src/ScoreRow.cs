/*
 * A single high-score entry copied from a GameData, stamped with the current local time.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
	[ProtoContract]
	public class ScoreRow
	{
		[ProtoMember(1)]
		public int GameVersionCode;
		[ProtoMember(100)]
		public int GameId;
		[ProtoMember(200)]
		public DateTime Date;
		[ProtoMember(300)]
		public long Score;

		public static readonly IComparer<ScoreRow> RowComparer=new Comparer();

		public ScoreRow() {}

		public ScoreRow(GameData gameData)
		{
			GameVersionCode = gameData.GameVersionCode;
			GameId = gameData.GameId;
			Date = DateTime.Now;
			Score = gameData.Score;
		}

		private class Comparer : IComparer<ScoreRow>
		{
			/// <summary>
			/// Orders newer game versions first, then higher scores. Version 2 with 50 precedes
			/// version 1 with 900; among version 1 rows, 900 precedes 300.
			/// </summary>
			public int Compare(ScoreRow x, ScoreRow y)
			{
				var result = y.GameVersionCode.CompareTo(x.GameVersionCode);
				if (result != 0) 
					return result;
				return y.Score.CompareTo(x.Score);
			}
		}
	}
}
