/*
 * Keeps a high-score table of at most ten rows, ordered by ScoreRow.RowComparer. SetupMax ignores
 * zero scores and overwrites the row of a game already listed. Otherwise it inserts a new row only
 * if the table has fewer than ten rows or the row does not rank below the last one.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace GameModel
{
	[ProtoContract]
	public class ScoreData
	{
		[ProtoMember(100)]
		public List<ScoreRow> Rows;

		public ScoreData() 
		{
			Rows = new List<ScoreRow>();
		}

		public void SetupMax(GameData gameData)
		{
			if (gameData.Score == 0)
				return;
			for (int i = 0; i < Rows.Count; ++i)
			{
				var row = Rows[i];
				if (row.GameId != gameData.GameId)
					continue;
				// The stored score is replaced even when the new one is lower.
				row.Score = gameData.Score;
				row.Date = DateTime.Now;
				Rows.Sort(ScoreRow.RowComparer);
				return;
			}
			
			Rows.Sort(ScoreRow.RowComparer);
			
			var newRow = new ScoreRow(gameData);
			if (Rows.Count >= 10 && ScoreRow.RowComparer.Compare(newRow, Rows[Rows.Count - 1]) > 0)
				return;
			Rows.Add(newRow);
			Rows.Sort(ScoreRow.RowComparer);
			while (Rows.Count > 10)
				Rows.RemoveAt(Rows.Count - 1);
		}

		public void UpdateAfterDeserialization()
		{
			Rows.Sort(ScoreRow.RowComparer);
		}
	}
}
