namespace Assets.Scripts.Model
{
	/// <summary>
	/// The five-cell L and T shapes in every rotation, each a flat list of (dx, dy) pairs around the
	/// cell that GridModel.CheckPattern is given: the corner of an L, the middle of a T's bar.
	/// </summary>
	public static class Pattern
	{
		public static readonly int[][] AllL =
		{
			new[] {0, 0, 1, 0, 2, 0, 0, 1, 0, 2},
			new[] {0, 0, -1, 0, -2, 0, 0, 1, 0, 2},
			new[] {0, 0, 1, 0, 2, 0, 0, -1, 0, -2},
			new[] {0, 0, -1, 0, -2, 0, 0, -1, 0, -2}
		};

		public static readonly int[][] AllT =
		{
			new[] {-1, 0, 0, 0, 1, 0, 0, 1, 0, 2},
			new[] {-1, 0, 0, 0, 1, 0, 0, -1, 0, -2},
			new[] {0, -1, 0, 0, 0, 1, 1, 0, 2, 0},
			new[] {0, -1, 0, 0, 0, 1, -1, 0, -2, 0}
		};
	}
}
