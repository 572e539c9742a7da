namespace Assets.Scripts.Model
{
	/// <summary>
	/// Outcome of matching one pattern; SwapX and SwapY are -1 when no swapped cell was in it.
	/// </summary>
	public struct PatternResult
	{
		public bool Result;
		public int[] Pattern;
		public int SwapX;
		public int SwapY;

		public PatternResult(bool result) : this(result, null, -1, -1)
		{
		}

		public PatternResult(bool result, int[] pattern, int swapX, int swapY)
		{
			Result = result;
			Pattern = pattern;
			SwapX = swapX;
			SwapY = swapY;
		}
	}
}
