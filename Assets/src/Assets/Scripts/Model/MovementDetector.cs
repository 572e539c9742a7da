using GameModel;

namespace Assets.Scripts.Model
{
	/// <summary>
	/// Finds the swaps of two neighbouring items that would make a run of three, by trying each on
	/// the shared cells and undoing it.
	/// </summary>
	public class MovementDetector
	{
		private readonly GridModel gridModel;
		private readonly CellDescriptor[][] cells;

		public int HintX { get; private set; }
		public int HintY { get; private set; }

		public MovementDetector(GridModel gridModel, CellDescriptor[][] cells)
		{
			this.gridModel = gridModel;
			this.cells = cells;
			ResetHint();
		}

		public void ResetHint()
		{
			HintX = -1;
			HintY = -1;
		}

		/// <summary>
		/// With checkBusy false only the cell types count, as before any item object exists. A swap
		/// of a hyper-color gem with another item always counts.
		/// </summary>
		public int CountMoves(bool checkBusy)
		{
			ResetHint();
			int moves = 0;
			for (int y = 0; y < GridModel.Rows; y++)
			{
				for (int x = 0; x < GridModel.Cols; x++)
				{
					if (x + 1 < GridModel.Cols && IsMove(x, y, x + 1, y, checkBusy))
						moves++;
					if (y + 1 < GridModel.Rows && IsMove(x, y, x, y + 1, checkBusy))
						moves++;
					if (moves > 0 && HintX == -1)
					{
						HintX = x;
						HintY = y;
					}
				}
			}
			return moves;
		}

		private bool IsMove(int x1, int y1, int x2, int y2, bool checkBusy)
		{
			var first = cells[y1][x1];
			var second = cells[y2][x2];
			if (checkBusy ? !first.CanMove || !second.CanMove : !first.CellType.IsItem() || !second.CellType.IsItem())
				return false;
			if ((first.EffectType == EffectType.HyperColor) != (second.EffectType == EffectType.HyperColor))
				return true;
			if (first.CellType == second.CellType)
				return false;
			cells[y1][x1] = second;
			cells[y2][x2] = first;
			bool result = gridModel.CheckNeighbors(x1, y1, second.CellType, checkBusy, false)
				|| gridModel.CheckNeighbors(x2, y2, first.CellType, checkBusy, false);
			cells[y1][x1] = first;
			cells[y2][x2] = second;
			return result;
		}
	}
}
