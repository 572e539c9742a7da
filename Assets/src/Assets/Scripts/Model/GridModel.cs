/*
 * Models an 8 by 8 match-three board as a jagged array of cell descriptors indexed [row][column],
 * with a parallel array of block objects per cell. It places pooled item objects at scene
 * positions and answers queries about runs, L and T patterns, readiness and holes. GenerateGrid
 * must run first because it allocates both arrays; PrepareCells then picks types and
 * GenerateItems, GenerateBlocks or RestoreGems fill the scene. Busy counters raised by OnBusy,
 * OnGemBusy and BlockGem and lowered by their counterparts drive IsReady. WorldVersion is
 * incremented after many board changes.
 */
using System;
using System.Collections.Generic;
using GameModel;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Model
{
	public class GridModel : IGridModel
	{
		private readonly PlayGameContext context;

		public int SelectedX
		{
			get;
			private set;
		}

		public int SelectedY
		{
			get;
			private set;
		}

		public bool RestoredFlag
		{
			get;
			set;
		}

		/// <summary>
		/// Incremented by restores, moves, settled items, click removals and effect triggers; this
		/// class never decreases it.
		/// </summary>
		public long WorldVersion;

		public bool ItemFallLocked;

		public bool ItemSwapLocked;

		/// <summary>
		/// Arms RemoveItemOnClick; that method clears it again after one successful removal.
		/// </summary>
		public bool ItemRemoveOnClick;

		public const int Rows = 8;

		public const int Cols = 8;

		public const float CellSize = 3f;

		/// <summary>
		/// With CellSize 3, column 0 sits at -10.5 and column 7 at -10.5 + 7 * 3 = 10.5, so these
		/// bounds are the centres of the outer cells.
		/// </summary>
		public const float MinX = -10.5f;

		public const float MaxX = 10.5f;

		public const float MinY = -10.5f;

		public const float MaxY = 10.5f;

		/// <summary>
		/// Every OnBusy or OnGemBusy must be balanced by OnReady or OnGemReady, or IsReady stays
		/// false.
		/// </summary>
		private int busyCount;

		/// <summary>
		/// Counts only item-level busy states from OnGemBusy and BlockGem, a subset of busyCount.
		/// </summary>
		private int busyItemCount;

		public bool IsReady
		{
			get { return busyCount == 0; }
		}

		public bool AllItemsReady
		{
			get { return busyItemCount == 0; }
		}

		/// <summary>
		/// Indexed [y][x] with row 0 at the top; the rows exist only after GenerateGrid.
		/// </summary>
		private readonly CellDescriptor[][] cells = new CellDescriptor[Rows][];

		/// <summary>
		/// Scratch space of Rows * Cols entries handed to Shuffle.Do.
		/// </summary>
		private readonly CellDescriptor[] buffer = new CellDescriptor[Cols * Rows];

		/// <summary>
		/// Holds the block object over each cell, or null where the cell has none.
		/// </summary>
		private readonly GameObject[][] blocks = new GameObject[Rows][];

		public GridModel(PlayGameContext context)
		{
			this.context = context;
			// -1 marks no selection; GetSelection and GetSelectionIfNearby test for it.
			SelectedX = -1;
			SelectedY = -1;
		}

		/// <summary>
		/// Returns the same array the model keeps, so changes a caller makes to it are visible to
		/// the model.
		/// </summary>
		public CellDescriptor[][] GenerateGrid()
		{
			for (int i = 0; i < Rows; i++)
			{
				cells[i] = new CellDescriptor[Cols];
				blocks[i] = new GameObject[Cols];
				for (int j = 0; j < Cols; j++)
				{
					cells[i][j] = new CellDescriptor();
				}
			}	
			return cells;
		}

		/// <summary>
		/// The first pass resets every cell; the second picks a random item type per cell, scanning
		/// rows top to bottom and left to right.
		/// </summary>
		public void PrepareCells()
		{
			for (int v = 0; v < Rows; v++)
			{
				CellDescriptor[] rowV = cells[v];
				for (int h = 0; h < Cols; h++)
				{
					rowV[h] = new CellDescriptor();
				}
			}
			List<CellType> itemTypes = context.ItemTypes;
			for (int v = 0; v < Rows; v++)
			{
				CellDescriptor[] rowV = cells[v];
				for (int h = 0; h < Cols; h++)
				{
					int selectIndex = Random.Range(0, itemTypes.Count);
					rowV[h].CellType = itemTypes[selectIndex];
					// Rerolls while the cell would complete a horizontal or vertical run of three
					// or more, so the loop ends only once a type forming no run is drawn.
					while (CheckNeighbors(h, v, itemTypes[selectIndex], false, false))
					{
						selectIndex = Random.Range(0, itemTypes.Count);
						rowV[h].CellType = itemTypes[selectIndex];
					}
				}
			}
		}

		/// <summary>
		/// Reads gameData.Cells as a row-major flat list: cell (x = 2, y = 1) is index 1 * 8 + 2 =
		/// 10.
		/// </summary>
		public void RestoreGems(GameData gameData)
		{
			for (int y = 0; y < Rows; y++)
			{
				var blocksRow = blocks[y];
				for (int x = 0; x < Cols; x++)
				{
					var cell = gameData.Cells[y*Cols + x];
					if (cell.IsBlocked)
						CreateBlock(x, y);
					else
						blocksRow[x] = null;
					// An empty saved cell leaves a gap on the board, and RestoredFlag records that
					// one was found.
					if (cell.CellType == CellType.None)
					{
						RestoredFlag = true;
						continue;
					}
					CreateItem(cell.CellType, x, y, 0.1f);
					if (cell.EffectType != EffectType.None)
					{
						// Runs after CreateItem because GenerateSpecial writes to the cell's
						// ItemController; blocks are kept since destroyBlocks is false.
						GenerateSpecial(x, y, cell.EffectType, false);
					}
				}
			}
			WorldVersion++;
		}

		/// <summary>
		/// Creates one item per cell from the types PrepareCells chose, then scatters the counted
		/// effects at random.
		/// </summary>
		public void GenerateItems(Dictionary<EffectType, int> effectCount)
		{
			for (int v = 0; v < Rows; v++)
			{
				CellDescriptor[] rowV = cells[v];
				for (int h = 0; h < Cols; h++)
				{
					CreateItem(rowV[h].CellType, h, v, 0.1f);
				}
			}
			RestoreEffects(effectCount);
		}

		public void GenerateBlocks()
		{
			// One byte per row with the high bit for column 0: x = 0 tests mask 1 << 7 = 128 and x
			// = 7 tests mask 1. A missing array means no blocks.
			var blocked = context.LevelDescriptor.BlockedCells ?? new byte[Rows];
			for (int y = 0; y < Rows; y++)
			{
				for (int x = 0; x < Cols; x++)
				{
					int mask = 1 << (Cols - x - 1);
					if ((blocked[y] & mask) == mask)
						CreateBlock(x, y);
				}
			}
		}

		private void CreateBlock(int x, int y)
		{
			GameObject blockInstance = (GameObject)UnityEngine.Object.Instantiate(context.LevelModel.BlockPrefab);
			blockInstance.transform.parent = context.LevelModel.PlayFieldRoot.transform;
			// The block is offset by (-0.05, 0.05) from the cell centre given by GetPosition.
			blockInstance.transform.localPosition = GetPosition(x, y) + new Vector3(-0.05f, 0.05f);
			var item = blockInstance.GetComponent<BlockItem>();
			item.SpriteFront.SetSprite(context.BlockItem.Sprite);
			item.SpriteFront.color = context.BlockItem.Color;
			item.SpriteBack.SetSprite(context.BlockItem.Sprite);
			blocks[y][x] = blockInstance;
		}

		/// <summary>
		/// For every booster that maps to an effect, is activated and has stock left, places that
		/// effect on a random item cell that has none and spends one stock.
		/// </summary>
		public void GenerateBoosters()
		{
			var boosters = context.Player.Boosters;
			var active = context.Player.ActivatedBoosters;
			foreach (var booster in BoosterTools.All)
			{
				var effect = BoosterTools.GetEffect(booster);
				if (effect == EffectType.None || !active[booster] || boosters[booster] <= 0)
					continue;
				bool placed = false;
				// Retries random cells until one qualifies, so at least one item cell without an
				// effect must exist or this loop does not end.
				while (!placed)
				{
					int y = Random.Range(0, Rows), x = Random.Range(0, Cols);
					var cell = cells[y][x];
					if (!cell.CellType.IsItem() || cell.EffectType != EffectType.None)
						continue;
					cells[y][x].EffectType = effect;
					cell.ItemController.Effect = effect;
					boosters[booster]--;
					placed = true;
				}
			}
		}

		/// <summary>
		/// For each effect type, tries to place pair.Value effects on random item cells without
		/// one, with at most 2 * pair.Value draws in total; for a value of 3, six draws are
		/// allowed, so fewer than three may be placed when draws land on taken cells.
		/// </summary>
		private void RestoreEffects(Dictionary<EffectType, int> effectCount)
		{
			if (effectCount == null)
				return;
			foreach (var pair in effectCount)
			{
				for (int count = 0, failCount = 0; count < pair.Value && failCount < pair.Value * 2; failCount++)
				{
					int y = Random.Range(0, Rows), x = Random.Range(0, Cols);
					if (cells[y][x].EffectType != EffectType.None || !cells[y][x].CellType.IsItem())
						continue;
					GenerateSpecial(x, y, pair.Key, false);
					count++;
				}
			}
		}

		/// <summary>
		/// The object starts at row -1, one cell above the top (y = 10.5 + 3 = 13.5), and the cell
		/// descriptor is replaced outright.
		/// </summary>
		public void CreateItem(CellType cellType, int x, int y, float respawnGlobalDelay)
		{
			ItemPair descriptor = context.ItemPool.Pop();
			descriptor.Object.transform.localPosition = GetPosition(x, -1);
			descriptor.Controller.CellType = cellType;
			var item = descriptor.Controller;
			item.X = x;
			item.Y = y;
			item.GridModel = this;
			item.Context = context;
			item.RespawnGlobalDelay = respawnGlobalDelay;
			cells[y][x] = new CellDescriptor
			{
				ItemController = item,
				CellType = cellType,
				CellObject = descriptor.Object,
				CellTransform = descriptor.Object.transform
			};
			// Counts the new item as busy until an OnGemReady call balances it.
			OnGemBusy();
			item.Activate(context.MapSprites[cellType]);
		}

		/// <summary>
		/// Adds one to the collected count only when that type already has an entry. Clears the
		/// cell, destroys any block there and drops the selection if it was this cell, then returns
		/// the former type. The item object is left alone; the callers here start its
		/// MoveAndDestroy first.
		/// </summary>
		public CellType ConsumeAndDestroyItem(int x, int y)
		{
			var cellType = cells[y][x].CellType;
			var counter = context.Player.CurrentGame.CollectedItems;
			int count;
			if (counter.TryGetValue(cellType, out count))
				counter[cellType] = count + 1;
			cells[y][x] = new CellDescriptor();
			if (blocks[y][x])
			{
				UnityEngine.Object.Destroy(blocks[y][x]);
				blocks[y][x] = null;
			}
			Unselect(x, y);
			return cellType;
		}

		/// <summary>
		/// Needs an item that is not yet marked for destruction and is not HyperColor, the mode
		/// armed, and RemoveItem stock above zero. The cell is only flagged Destroy here; one stock
		/// is spent and the mode is disarmed.
		/// </summary>
		public void RemoveItemOnClick(int x, int y)
		{
			if (!cells[y][x].CellType.IsItem() || IsDestroyed(x, y) || !ItemRemoveOnClick ||
				cells[y][x].EffectType == EffectType.HyperColor)
				return;
			int count;
			if (!context.Player.Boosters.TryGetValue(BoosterType.RemoveItem, out count) || count <= 0)
				return;
			context.Player.Boosters[BoosterType.RemoveItem] = count - 1;
			cells[y][x].Flags |= CellFlags.Destroy;
			ItemRemoveOnClick = false;
			WorldVersion++;
		}

		/// <summary>
		/// x grows to the right and y grows downward: (0, 0) maps to (-10.5, 10.5) and (7, 7) to
		/// (10.5, -10.5). Row 8 gives y = -13.5, just below the board.
		/// </summary>
		public static Vector3 GetPosition(int x, int y)
		{
			float xx = MinX + x * CellSize;
			float yy = MaxY - y * CellSize;
			return new Vector3(xx, yy);
		}

		/// <summary>
		/// Rounds to the nearest cell index without clamping, so positions off the board give
		/// indices outside 0..7; for example x = -9 gives (1.5) / 3 = 0.5, which rounds away from
		/// zero to 1.
		/// </summary>
		public static Vector2 GetInversePosition(Vector3 position)
		{
			var diffX = (float)Math.Round((position.x - MinX)/CellSize, MidpointRounding.AwayFromZero);
			var diffY = (float)Math.Round((MaxY - position.y)/CellSize, MidpointRounding.AwayFromZero);
			return new Vector3(diffX, diffY);
		}

		/// <summary>
		/// True only for an item cell of the same type that also passes each enabled check: not
		/// busy, not flagged Blocked, not HyperColor.
		/// </summary>
		private bool MatchItem(int x, int y, CellType cellType, bool checkBusy, bool checkBlock, bool checkHyper)
		{
			if (!cellType.IsItem())
				return false;
			return cells[y][x].CellType == cellType
				&& (!checkBusy || !cells[y][x].ItemController.IsBusy)
				&& (!checkBlock || (cells[y][x].Flags & CellFlags.Blocked) != CellFlags.Blocked)
				&& (!checkHyper || cells[y][x].EffectType != EffectType.HyperColor);
		}

		/// <summary>
		/// Walks from x in the given direction until a mismatch or the edge. It counts cells,
		/// tracks the lowest and highest index with -1 as unset, notes any effect, and keeps the
		/// last Swapped index it passes.
		/// </summary>
		private CountItemsResult CountAdjHorizontal(int direction, int x, int y, CellType cellType, bool checkBusy, bool checkBlock)
		{
			CountItemsResult result = new CountItemsResult(0);
			for (; x >= 0 && x < Cols; x += direction)
			{
				if (!MatchItem(x, y, cellType, checkBusy, checkBlock, true))
					break;
				var cell = cells[y][x];
				result.HasSpecial |= cell.EffectType != EffectType.None;
				result.Count++;
				if (result.MaxIndex < x || result.MaxIndex == -1)
					result.MaxIndex = x;
				if (result.MinIndex > x || result.MinIndex == -1)
					result.MinIndex = x;
				if ((cell.Flags & CellFlags.Swapped) == CellFlags.Swapped)
					result.SwapIndex = x;
			}
			return result;
		}

		/// <summary>
		/// The forward walk covers x and the cells to its right, and the backward walk starts at x
		/// - 1; in row A A A A B with x = 2, forward covers 2..3 and backward 1..0.
		/// </summary>
		public CountItemsResult CountAdjHorizontal(int x, int y, CellType cellType, bool checkBusy, bool checkBlock)
		{
			if (!MatchItem(x, y, cellType, checkBusy, checkBlock, true))
				return new CountItemsResult(0);
			var forwardCount = CountAdjHorizontal(1, x, y, cellType, checkBusy, checkBlock);
			var backwardCount = x > 0 ? CountAdjHorizontal(-1, x - 1, y, cellType, checkBusy, checkBlock) : new CountItemsResult(0);
			return new CountItemsResult(forwardCount, backwardCount);
		}

		private CountItemsResult CountAdjVertical(int direction, int x, int y, CellType cellType, bool checkBusy, bool checkBlock)
		{
			CountItemsResult result = new CountItemsResult(0);
			for (; y >= 0 && y < Rows; y += direction)
			{
				if (!MatchItem(x, y, cellType, checkBusy, checkBlock, true))
					break;
				var cell = cells[y][x];
				result.HasSpecial |= cell.EffectType != EffectType.None;
				result.Count++;
				if (result.MaxIndex < y || result.MaxIndex == -1)
					result.MaxIndex = y;
				if (result.MinIndex > y || result.MinIndex == -1)
					result.MinIndex = y;
				if ((cell.Flags & CellFlags.Swapped) == CellFlags.Swapped)
					result.SwapIndex = y;
			}
			return result;
		}

		/// <summary>
		/// Works like the horizontal count along the column, with the forward walk going down the
		/// rows.
		/// </summary>
		public CountItemsResult CountAdjVertical(int x, int y, CellType cellType, bool checkBusy, bool checkBlock)
		{
			if (!MatchItem(x, y, cellType, checkBusy, checkBlock, true))
				return new CountItemsResult(0);
			var forwardCount = CountAdjVertical(1, x, y, cellType, checkBusy, checkBlock);
			var backwardCount = y > 0 ? CountAdjVertical(-1, x, y - 1, cellType, checkBusy, checkBlock) : new CountItemsResult(0);
			return new CountItemsResult(forwardCount, backwardCount);
		}

		/// <summary>
		/// True when the cell is part of a horizontal or vertical run of at least three.
		/// </summary>
		public bool CheckNeighbors(int x, int y, CellType cellType, bool checkBusy, bool checkBlock)
		{
			if (!cellType.IsItem() || !MatchItem(x, y, cellType, checkBusy, checkBlock, true))
				return false;
			return CountAdjHorizontal(x, y, cellType, checkBusy, checkBlock).Count >= 3
				|| CountAdjVertical(x, y, cellType, checkBusy, checkBlock).Count >= 3;
		}

		public void OnReady()
		{
			busyCount--;
		}

		public void OnBusy()
		{
			busyCount++;
		}

		public void OnGemBusy()
		{
			busyCount++;
			busyItemCount++;
		}

		/// <summary>
		/// Also bumps WorldVersion, so each item that settles counts as a board change.
		/// </summary>
		public void OnGemReady()
		{
			busyCount--;
			busyItemCount--;
			WorldVersion++;
		}

		public void Select(int x, int y)
		{
			SelectedX = x;
			SelectedY = y;
			// Selecting the hinted cell also clears the movement hint.
			if (context.MovementDetector.HintX == x && context.MovementDetector.HintY == y)
				context.MovementDetector.ResetHint();
		}

		public void Unselect()
		{
			SelectedX = -1;
			SelectedY = -1;
		}

		/// <summary>
		/// Does nothing unless (x, y) is the current selection.
		/// </summary>
		public void Unselect(int x, int y)
		{
			if (SelectedX != x || SelectedY != y)
				return;
			SelectedX = -1;
			SelectedY = -1;
		}

		/// <summary>
		/// A drag counts once it passes 3/4 of CellSize (2.25 units). x is tested before y, so a
		/// diagonal drag past both thresholds picks the horizontal neighbour. Negative local y
		/// points to the row below. Returns an empty descriptor when there is no neighbour in that
		/// direction.
		/// </summary>
		public CellDescriptor GetMoveTarget(int x, int y, Vector2 localDifference)
		{
			if (localDifference.x > CellSize*3/4 && x < Cols - 1)
				return cells[y][x + 1];
			if (localDifference.x < -CellSize*3/4 && x > 0)
				return cells[y][x - 1];
			if (localDifference.y < -CellSize*3/4 && y < Rows - 1)
				return cells[y + 1][x];
			if (localDifference.y > CellSize*3/4 && y > 0)
				return cells[y - 1][x];
			return new CellDescriptor();
		}

		/// <summary>
		/// Exchanges both descriptors and their controller coordinates. A forward swap marks both
		/// cells Swapped and, on a level with a swap limit, spends a swap (20 becomes 19); a
		/// reverse swap clears the marks and refunds it.
		/// </summary>
		public void SwapItems(ItemController first, ItemController second, bool forward)
		{
			var temp = cells[first.Y][first.X];
			int tempX = first.X, tempY = first.Y;
			cells[first.Y][first.X] = cells[second.Y][second.X];
			first.X = second.X;
			first.Y = second.Y;
			cells[second.Y][second.X] = temp;
			second.X = tempX;
			second.Y = tempY;
			if (forward)
			{
				cells[first.Y][first.X].Flags |= CellFlags.Swapped;
				cells[second.Y][second.X].Flags |= CellFlags.Swapped;
				if (context.LevelSwapLimit > 0)
					context.Player.CurrentGame.SwapLimit--;
			}
			else
			{
				cells[first.Y][first.X].Flags &= ~CellFlags.Swapped;
				cells[second.Y][second.X].Flags &= ~CellFlags.Swapped;
				if (context.LevelSwapLimit > 0)
					context.Player.CurrentGame.SwapLimit++;
			}
		}

		/// <summary>
		/// Whatever occupies the target cell moves into the vacated slot.
		/// </summary>
		public void MoveItem(ItemController item, int x, int y)
		{
			var temp = cells[item.Y][item.X];
			cells[item.Y][item.X] = cells[y][x];
			cells[y][x] = temp;
			item.X = x;
			item.Y = y;
			WorldVersion++;
		}

		/// <summary>
		/// Returns the selection only when (x, y) is orthogonally adjacent to it: with (3, 4)
		/// selected, (4, 4) qualifies and (4, 5) does not.
		/// </summary>
		public CellDescriptor GetSelectionIfNearby(int x, int y)
		{
			if (SelectedX == -1 || SelectedY == -1)
				return new CellDescriptor();
			if (x == SelectedX + 1 && y == SelectedY || x == SelectedX - 1 && y == SelectedY
				|| y == SelectedY + 1 && x == SelectedX || y == SelectedY - 1 && x == SelectedX)
				return cells[SelectedY][SelectedX];
			return new CellDescriptor();
		}

		public CellDescriptor GetSelection()
		{
			if (SelectedX == -1 || SelectedY == -1)
				return new CellDescriptor();
			return cells[SelectedY][SelectedX];
		}

		/// <summary>
		/// Deactivates cells that have a controller and destroys plain objects; the blocks array is
		/// left as is.
		/// </summary>
		public void Destroy()
		{
			SelectedX = -1;
			SelectedY = -1;
			for (int v = 0; v < Rows; v++)
			{
				for (int h = 0; h < Cols; h++)
				{
					if (!cells[v][h].CellObject) continue;
					if (cells[v][h].ItemController)
						cells[v][h].ItemController.Deactivate();
					else
						UnityEngine.Object.Destroy(cells[v][h].CellObject);
					cells[v][h] = new CellDescriptor();
				}
			}
		}

		/// <summary>
		/// Clears the caller's dictionary, tallies effects by type, sends each item to row Rows
		/// below the board before it is destroyed, and resets every cell. The tallies have the
		/// shape RestoreEffects reads.
		/// </summary>
		public void RestartAndCountEffects(Dictionary<EffectType, int> effectCount)
		{
			effectCount.Clear();
			Unselect();
			for (int v = 0; v < Rows; v++)
			{
				for (int h = 0; h < Cols; h++)
				{
					if (!cells[v][h].CellObject)
						continue;
					var effectType = cells[v][h].EffectType;
					if (effectType != EffectType.None)
					{
						int count;
						if (effectCount.TryGetValue(effectType, out count))
							effectCount[effectType] = count + 1;
						else
							effectCount.Add(effectType, 1);
					}
					var item = cells[v][h].ItemController;
					if (item)
						item.MoveAndDestroy(GetPosition(h, Rows), 50);
					else
						UnityEngine.Object.Destroy(cells[v][h].CellObject);
					cells[v][h] = new CellDescriptor();
				}
			}
		}

		/// <summary>
		/// pattern is a flat list of (dx, dy) pairs relative to (x, y). Every target must be on the
		/// board and a matching item that is not busy, not blocked, not HyperColor and has no
		/// effect; the last Swapped target found is recorded.
		/// </summary>
		private PatternResult CheckPattern(int x, int y, CellType cellType, int[] pattern)
		{
			var swappedX = -1;
			var swappedY = -1;
			for (int i = 0; i < pattern.Length;)
			{
				var tX = x + pattern[i++];
				var tY = y + pattern[i++];
				if (tX < 0 || tX >= Cols || tY < 0 || tY >= Rows)
					return new PatternResult(false);
				if (!MatchItem(tX, tY, cellType, true, true, true))
					return new PatternResult(false);
				if (cells[tY][tX].EffectType != EffectType.None)
					return new PatternResult(false);
				if ((cells[tY][tX].Flags & CellFlags.Swapped) == CellFlags.Swapped)
				{
					swappedX = tX;
					swappedY = tY;
				}
			}
			return new PatternResult(true, pattern, swappedX, swappedY);
		}

		/// <summary>
		/// Tries every L shape before any T shape, and the first match is returned.
		/// </summary>
		public PatternResult CheckPatterns(int x, int y)
		{
			var cellType = cells[y][x].CellType;
			if (!cellType.IsItem())
				return new PatternResult(false);
			foreach (var l in Pattern.AllL)
			{
				var result = CheckPattern(x, y, cellType, l);
				if (result.Result)
					return result;
			}
			foreach (var t in Pattern.AllT)
			{
				var result = CheckPattern(x, y, cellType, t);
				if (result.Result)
					return result;
			}
			return new PatternResult(false);
		}

		/// <summary>
		/// With no swapped cell, picks a random pair by rounding the index down to even: for length
		/// 10 and a draw of 7 it uses offsets 6 and 7. The first special made this game is
		/// HyperColor and later ones are BothLines. The other pattern cells fly to that spot and
		/// are consumed.
		/// </summary>
		public Vector3 GenerateSpecialPattern(int x, int y, PatternResult result)
		{
			var pattern = result.Pattern;
			if (result.SwapX == -1 || result.SwapY == -1)
			{
				int selectedPosition = Random.Range(0, pattern.Length);
				selectedPosition -= selectedPosition % 2;
				result.SwapX = x + pattern[selectedPosition];
				result.SwapY = y + pattern[selectedPosition + 1];
			}
			var position = GetPosition(result.SwapX, result.SwapY);
			GenerateSpecial(result.SwapX, result.SwapY, context.Player.CurrentGame.HyperColorCreated
				? EffectType.BothLines : EffectType.HyperColor, true);
			context.Player.CurrentGame.HyperColorCreated = true; 
			for (int i = 0; i < pattern.Length;)
			{
				var tX = x + pattern[i++];
				var tY = y + pattern[i++];
				if (tX == result.SwapX && tY == result.SwapY)
					continue;
				cells[tY][tX].ItemController.MoveAndDestroy(position, 20);
				ConsumeAndDestroyItem(tX, tY);
			}
			return position;
		}

		/// <summary>
		/// A run shorter than five gives Horizontal and five or more gives BothLines. The special
		/// stays at the swap index while every other cell from MinIndex to MaxIndex flies to it and
		/// is consumed.
		/// </summary>
		public Vector3 GenerateSpecialHorizontal(int y, CountItemsResult result)
		{
			var swapIndex = result.GenerateSwapIndex();
			GenerateSpecial(swapIndex, y, result.Count < 5 ? EffectType.Horizontal : EffectType.BothLines, true);
			var position = GetPosition(swapIndex, y);
			for (int x = result.MinIndex; x <= result.MaxIndex; x++)
			{
				if (x == swapIndex)
					continue;
				cells[y][x].ItemController.MoveAndDestroy(position, 20);
				ConsumeAndDestroyItem(x, y);
			}
			return position;
		}

		public Vector3 GenerateSpecialVertical(int x, CountItemsResult result)
		{
			var swapIndex = result.GenerateSwapIndex();
			GenerateSpecial(x, swapIndex, result.Count < 5 ? EffectType.Vertical : EffectType.BothLines, true);
			var position = GetPosition(x, swapIndex);
			for (int y = result.MinIndex; y <= result.MaxIndex; y++)
			{
				if (y == swapIndex)
					continue;
				cells[y][x].ItemController.MoveAndDestroy(position, 20);
				ConsumeAndDestroyItem(x, y);
			}
			return position;
		}

		/// <summary>
		/// Clearing Flags drops Swapped, Destroy and Blocked from the cell. Line effects queue the
		/// PowerUp tutorial and HyperColor queues Hyperstar, but only when no tutorial is active
		/// and the player has not completed it. Blocks are destroyed only when destroyBlocks is
		/// true, as in the match-made specials.
		/// </summary>
		private void GenerateSpecial(int x, int y, EffectType effectType, bool destroyBlocks)
		{
			var cell = cells[y][x];
			cell.EffectType = effectType;
			cell.Flags = CellFlags.None;
			cell.ItemController.Effect = effectType;
			cells[y][x] = cell;
			bool showTutorial = effectType == EffectType.Horizontal ||
				effectType == EffectType.Vertical ||
				effectType == EffectType.BothLines || effectType == EffectType.HyperColor;
			if (showTutorial && context.ActivateTutorial == TutorialType.None)
			{
				var tutorial = effectType == EffectType.HyperColor
					? TutorialType.Hyperstar : TutorialType.PowerUp;
				if (!context.Player.CompletedTutorials.ContainsKey(tutorial))
					context.ActivateTutorial = tutorial;
			}
			if (!destroyBlocks || !blocks[y][x])
				return;
			UnityEngine.Object.Destroy(blocks[y][x]);
			blocks[y][x] = null;
		}

		/// <summary>
		/// Each block call raises both busy counters and each unblock lowers them, so the calls
		/// must pair up.
		/// </summary>
		public void BlockGem(int x, int y, bool block)
		{
			if (block)
			{
				cells[y][x].Flags |= CellFlags.Blocked;
				OnGemBusy();
			}
			else
			{
				cells[y][x].Flags &= ~CellFlags.Blocked;
				OnGemReady();
			}
		}

		/// <summary>
		/// Ready means every cell is filled and no item in the row is busy.
		/// </summary>
		public bool IsRowReady(int y)
		{
			for (int x = 0; x < Cols; x++)
			{
				CellType ct = cells[y][x].CellType;
				if (ct == CellType.None)
					return false;
				if (ct.IsItem() && cells[y][x].ItemController.IsBusy)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Like IsRowReady, but gaps are allowed.
		/// </summary>
		public bool IsRowFallReady(int y)
		{
			for (int x = 0; x < Cols; x++)
			{
				CellType ct = cells[y][x].CellType;
				if (ct == CellType.None)
					continue;
				if (ct.IsItem() && cells[y][x].ItemController.IsBusy)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Empty cells are accepted only above the first filled one: None, None, A, B is ready
		/// while A, None, B is not.
		/// </summary>
		public bool IsColReadyBottom(int x)
		{
			bool empty = true;
			for (int y = 0; y < Rows; y++)
			{
				CellType ct = cells[y][x].CellType;
				if (ct == CellType.None)
				{
					if (!empty)
						return false;
					continue;
				}
				empty = false;
				if (ct.IsItem() && cells[y][x].ItemController.IsBusy)
					return false;
			}
			return true;
		}

		public bool IsColReady(int x)
		{
			for (int y = 0; y < Rows; y++)
			{
				CellType ct = cells[y][x].CellType;
				if (ct == CellType.None)
					return false;
				if (ct.IsItem() && cells[y][x].ItemController.IsBusy)
					return false;
			}
			return true;
		}

		/// <summary>
		/// True when any column has an empty cell below a filled one.
		/// </summary>
		public bool CheckInternalHoles()
		{
			for (int x = 0; x < Cols; x++)
			{
				bool empty = true;
				for (int y = 0; y < Rows; y++)
				{
					var cellType = cells[y][x].CellType;
					if (cellType != CellType.None)
						empty = false;
					else if (!empty)
						return true;
				}
			}
			return false;
		}

		public bool CanFallDown(int x, int y)
		{
			// The bottom row never falls.
			return y != Rows - 1 && cells[y + 1][x].CellType == CellType.None;
		}

		public bool IsDestroyed(int x, int y)
		{
			return (cells[y][x].Flags & CellFlags.Destroy) == CellFlags.Destroy;
		}

		public bool HasBlockedCells()
		{
			for (int y = 0; y < Rows; y++)
			{
				var row = blocks[y];
				for (int x = 0; x < Cols; x++)
				{
					if (row[x])
						return true;
				}
			}
			return false;
		}

		public bool IsBlocked(int x, int y)
		{
			return blocks[y][x] != null;
		}

		/// <summary>
		/// Applies only when the original item is HyperColor and its partner is not, both are items
		/// and neither is busy. Marks both for destruction, then marks every other non-busy,
		/// non-HyperColor cell of the partner's type.
		/// </summary>
		public bool CheckHyperColorEffect(ItemController originalItem, ItemController pairItem)
		{
			var originalCell = cells[originalItem.Y][originalItem.X];
			var pairItemCell = cells[pairItem.Y][pairItem.X];
			if (!originalCell.CellType.IsItem() || !pairItemCell.CellType.IsItem())
				return false;
			if (originalCell.EffectType != EffectType.HyperColor
				|| pairItemCell.EffectType == EffectType.HyperColor)
				return false;
			if (!MatchItem(originalItem.X, originalItem.Y, originalCell.CellType, true, false ,false)
				|| !MatchItem(pairItem.X, pairItem.Y, pairItem.CellType, true, false, false))
				return false;
			cells[originalItem.Y][originalItem.X].Flags |= CellFlags.Destroy;
			cells[pairItem.Y][pairItem.X].Flags |= CellFlags.Destroy;
			WorldVersion++;

			for (int y = 0; y < Rows; y++)
			{
				var rowV = cells[y];
				for (int x = 0; x < Cols; x++)
				{
					if ((x == originalItem.X && y == originalItem.Y)
						|| (x == pairItem.X && y == pairItem.Y))
						continue;
					if (!MatchItem(x, y, pairItemCell.CellType, true, false, true) 
						|| ((rowV[x].Flags & CellFlags.Destroy) == CellFlags.Destroy)) 
						continue;
					rowV[x].Flags |= CellFlags.Destroy;
				}
			}
			return true;
		}

		public void Shuffle()
		{
			Assets.Scripts.Model.Shuffle.Do(cells, buffer);
		}

		/// <summary>
		/// Marks every item cell that has an effect for destruction, turning HyperColor into
		/// BothLines first; WorldVersion changes only when at least one was found.
		/// </summary>
		public bool DestroyAllEffects()
		{
			bool hasEffects = false;
			for (int y = 0; y < Rows; y++)
			{
				var rowV = cells[y];
				for (int x = 0; x < Cols; x++)
				{
					if (!rowV[x].CellType.IsItem())
						continue;
					var effectType = rowV[x].EffectType;
					if (effectType == EffectType.None)
						continue;
					if (effectType == EffectType.HyperColor)
						rowV[x].EffectType = EffectType.BothLines;
					rowV[x].Flags |= CellFlags.Destroy;
					hasEffects = true;
				}
			}
			if (hasEffects)
				WorldVersion++;
			return hasEffects;
		}

		/// <summary>
		/// Takes row then column, like the cells array, and returns a snapshot of type, effect and
		/// block presence.
		/// </summary>
		public SerializedCell this[int y, int x]
		{
			get
			{
				CellDescriptor rawCell = cells[y][x];
				return new SerializedCell
				{
					CellType = rawCell.CellType,
					EffectType = rawCell.EffectType,
					IsBlocked = blocks[y][x] != null
				};
			}
		}

		public int Height
		{
			get { return Rows; }
		}
		public int Width
		{
			get { return Cols; }
		}
	}
}
