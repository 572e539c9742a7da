using System.Linq;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
	/// <summary>
	/// The board's match cycle, stepped once a frame: matches on a ready board become specials or
	/// are flagged Destroy, flagged cells go, items above fall by themselves, the top is refilled
	/// and the board is checked again until it is still. A still board without a move is shuffled.
	/// </summary>
	public class MatchingController
	{
		public const int ItemScore = 10;

		private readonly PlayGameContext context;
		private readonly CellDescriptor[][] cells;

		public MatchingPhase Phase { get; private set; }

		private long stillWorldVersion = -1;

		/// <summary>
		/// True while the board is ready and unchanged since a step found it full, with nothing to
		/// match and a move left.
		/// </summary>
		public bool IsStill
		{
			get { return context.GridModel.IsReady && stillWorldVersion == context.GridModel.WorldVersion; }
		}

		public MatchingController(PlayGameContext context, CellDescriptor[][] cells)
		{
			this.context = context;
			this.cells = cells;
			Phase = MatchingPhase.Idle;
		}

		public void Update()
		{
			var gridModel = context.GridModel;
			stillWorldVersion = -1;
			if (!gridModel.IsReady)
				return;
			if (Phase == MatchingPhase.WaitAfterDestroy)
			{
				// Items above an emptied cell fall on their own; a hole left under one wakes it.
				if (gridModel.CheckInternalHoles())
				{
					gridModel.WorldVersion++;
					return;
				}
				Refill();
				Phase = MatchingPhase.WaitCreatedGems;
				return;
			}
			Phase = MatchingPhase.Idle;
			bool matched = FindMatches();
			ClearSwapped();
			if (matched || HasFlag(CellFlags.Destroy))
			{
				DestroyFlagged();
				Phase = MatchingPhase.WaitAfterDestroy;
			}
			else if (!Enumerable.Range(0, GridModel.Cols).All(gridModel.IsColReady))
				Phase = MatchingPhase.WaitAfterDestroy;
			else if (context.MovementDetector.CountMoves(true) == 0)
				gridModel.Shuffle();
			else
				stillWorldVersion = gridModel.WorldVersion;
		}

		/// <summary>
		/// L and T shapes first, then runs: four or more without a special become one special, and
		/// every other run of three or more is flagged Destroy.
		/// </summary>
		private bool FindMatches()
		{
			var gridModel = context.GridModel;
			bool matched = false;
			for (int y = 0; y < GridModel.Rows; y++)
			{
				for (int x = 0; x < GridModel.Cols; x++)
				{
					var pattern = gridModel.CheckPatterns(x, y);
					if (!pattern.Result)
						continue;
					AddScore(gridModel.GenerateSpecialPattern(x, y, pattern), pattern.Pattern.Length / 2 - 1);
					matched = true;
				}
			}
			for (int y = 0; y < GridModel.Rows; y++)
			{
				for (int x = 0; x < GridModel.Cols; x++)
				{
					var result = gridModel.CountAdjHorizontal(x, y, cells[y][x].CellType, true, true);
					if (result.Count < 3)
						continue;
					matched = true;
					if (result.Count >= 4 && !result.HasSpecial)
						AddScore(gridModel.GenerateSpecialHorizontal(y, result), result.Count - 1);
					else
						for (int i = result.MinIndex; i <= result.MaxIndex; i++)
							cells[y][i].Flags |= CellFlags.Destroy;
					x = result.MaxIndex;
				}
			}
			for (int x = 0; x < GridModel.Cols; x++)
			{
				for (int y = 0; y < GridModel.Rows; y++)
				{
					var result = gridModel.CountAdjVertical(x, y, cells[y][x].CellType, true, true);
					if (result.Count < 3)
						continue;
					matched = true;
					if (result.Count >= 4 && !result.HasSpecial)
						AddScore(gridModel.GenerateSpecialVertical(x, result), result.Count - 1);
					else
						for (int i = result.MinIndex; i <= result.MaxIndex; i++)
							cells[i][x].Flags |= CellFlags.Destroy;
					y = result.MaxIndex;
				}
			}
			return matched;
		}

		/// <summary>
		/// Specials among the flagged cells fire on the cells they cover, which may hold specials in
		/// turn; then every flagged item is consumed and sent off.
		/// </summary>
		private void DestroyFlagged()
		{
			var style = context.GameStyleSpecific;
			bool fired;
			do
			{
				fired = false;
				for (int y = 0; y < GridModel.Rows; y++)
				{
					for (int x = 0; x < GridModel.Cols; x++)
					{
						var effect = cells[y][x].EffectType;
						if (!context.GridModel.IsDestroyed(x, y) || effect == EffectType.None)
							continue;
						if (effect == EffectType.Horizontal || effect == EffectType.BothLines)
						{
							fired |= Mark(0, y, 1, 0);
							NGUITools.PlaySound(style.HorizontalEffectSound);
						}
						if (effect == EffectType.Vertical || effect == EffectType.BothLines)
						{
							fired |= Mark(x, 0, 0, 1);
							NGUITools.PlaySound(style.VerticalEffectSound);
						}
						if (effect == EffectType.HyperColor)
							NGUITools.PlaySound(style.HyperEffectSound);
						// A special fires once.
						cells[y][x].EffectType = EffectType.None;
					}
				}
			} while (fired);

			var anchor = context.LevelModel.PlayFieldRoot;
			for (int y = 0; y < GridModel.Rows; y++)
			{
				for (int x = 0; x < GridModel.Cols; x++)
				{
					if (!context.GridModel.IsDestroyed(x, y))
						continue;
					var item = cells[y][x].ItemController;
					var position = GridModel.GetPosition(x, y);
					var cellType = context.GridModel.ConsumeAndDestroyItem(x, y);
					if (!item)
						continue;
					item.MoveAndDestroy(position, ItemController.MergeVelocity);
					AddScore(position, 1);
					context.DestroyEffectPool.SafeActivate(anchor, position, context.MapColors[cellType]);
				}
			}
			if (style.ItemWipeSounds != null && style.ItemWipeSounds.Length > 0)
				NGUITools.PlaySound(style.ItemWipeSounds[Random.Range(0, style.ItemWipeSounds.Length)]);
			context.GridModel.WorldVersion++;
		}

		/// <summary>
		/// Flags every item of a row (dx 1) or a column (dy 1); true when a cell was newly flagged.
		/// </summary>
		private bool Mark(int x, int y, int dx, int dy)
		{
			bool marked = false;
			for (; x < GridModel.Cols && y < GridModel.Rows; x += dx, y += dy)
			{
				if (!cells[y][x].CellType.IsItem() || context.GridModel.IsDestroyed(x, y))
					continue;
				cells[y][x].Flags |= CellFlags.MarkedByEffect | CellFlags.Destroy;
				marked = true;
			}
			return marked;
		}

		private void AddScore(Vector3 position, int items)
		{
			var score = items * ItemScore;
			context.Player.CurrentGame.Score += score;
			context.Labels.ShowScore(context.LevelModel.PlayFieldRoot, position, score);
		}

		private void Refill()
		{
			for (int x = 0; x < GridModel.Cols; x++)
			{
				for (int y = 0; y < GridModel.Rows && cells[y][x].CellType == CellType.None; y++)
				{
					var cellType = context.ItemTypes[Random.Range(0, context.ItemTypes.Count)];
					context.GridModel.CreateItem(cellType, x, y, 0f);
				}
			}
		}

		private bool HasFlag(CellFlags flag)
		{
			foreach (var row in cells)
				foreach (var cell in row)
					if ((cell.Flags & flag) == flag)
						return true;
			return false;
		}

		private void ClearSwapped()
		{
			foreach (var row in cells)
				for (int i = 0; i < row.Length; i++)
					row[i].Flags &= ~CellFlags.Swapped;
		}
	}
}
