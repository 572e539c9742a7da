/*
 * Result of counting a run of items: the count, whether a special item took part, the lowest and
 * highest index seen, and a chosen swap index. Minus one marks an index as unset.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public struct CountItemsResult
	{
		public int Count;
		public bool HasSpecial;
		public int MinIndex;
		public int MaxIndex;
		public int SwapIndex;

		public CountItemsResult(int count)
		{
			Count = count;
			HasSpecial = false;
			SwapIndex = -1;
			MinIndex = -1;
			MaxIndex = -1;
		}

		/// <summary>
		/// Joins two results, such as the counts on either side of a cell. Each index takes the min
		/// or max of the set values and throws when both are unset; for example, minima 3 and -1
		/// give 3.
		/// </summary>
		public CountItemsResult(CountItemsResult r1, CountItemsResult r2)
		{
			Count = r1.Count + r2.Count;

			if (r1.MinIndex != -1 && r2.MinIndex != -1) {
				MinIndex = Mathf.Min(r1.MinIndex, r2.MinIndex);
			} else if (r1.MinIndex != -1) {
				MinIndex = r1.MinIndex;
			} else if (r2.MinIndex != -1) {
				MinIndex = r2.MinIndex;
			} else {
				throw new System.Exception("r1.MinIndex == -1 && r2.MinIndex == -1");
			}

			if (r1.MaxIndex != -1 && r2.MaxIndex != -1) {
				MaxIndex = Mathf.Max(r1.MaxIndex, r2.MaxIndex);
			} else if (r1.MaxIndex != -1) {
				MaxIndex = r1.MaxIndex;
			} else if (r2.MaxIndex != -1) {
				MaxIndex = r2.MaxIndex;
			} else {
				throw new System.Exception("r1.MaxIndex == -1 && r2.MaxIndex == -1");
			}

			HasSpecial = r1.HasSpecial | r2.HasSpecial;
			// A swap index set on r1 wins over r2's.
			SwapIndex = r1.SwapIndex != -1 ? r1.SwapIndex : r2.SwapIndex;
		}

		public int ComboLevel {
			// A special item fixes the level at 1 whatever the count; without one, a count of 4
			// gives level 4.
			get { return HasSpecial ? 1 : Count; }
		}

		public int GenerateSwapIndex()
		{
			// Random.Range on ints excludes its upper bound, hence the +1: indices 2 to 4 can
			// yield 2, 3 or 4.
			return SwapIndex != -1 ? SwapIndex : Random.Range(MinIndex, MaxIndex + 1);
		}
	}
}
