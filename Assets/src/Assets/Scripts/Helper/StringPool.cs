/*
 * Caches the formatted string for each integer, one dictionary per format, so a value seen before
 * returns the same string without formatting again. Each dictionary grows by one entry per new
 * value until Reset clears all three.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Helper
{
	public static class StringPool
	{
		private static readonly Dictionary<int, string> scoreNumberPool = new Dictionary<int, string>();
		private static readonly Dictionary<int, string> timeNumberPool = new Dictionary<int, string>();
		private static readonly Dictionary<int, string> simpleNumberPool = new Dictionary<int, string>();

		public static string GetScoreNumber(int i)
		{
			string result;
			if (scoreNumberPool.TryGetValue(i, out result)) {
				return result;
			}

			// Prefixes a plus sign, so 30 becomes "+30".
			scoreNumberPool.Add(i, result = string.Format("+{0}", i));
			return result;
		}

		public static string GetTimeNumber(int seconds)
		{
			string result;
			if (timeNumberPool.TryGetValue(seconds, out result)) {
				return result;
			}

			int fullMinutes = seconds / 60;
			int displayableSeconds = seconds % 60;
			// Minutes are not wrapped into hours: 125 gives "02:05" and 3600 gives "60:00".
			timeNumberPool.Add(seconds, result = string.Format("{0,2:d2}:{1,2:d2}", fullMinutes, displayableSeconds));
			return result;
		}

		public static string GetSimpleNumber(int i)
		{
			string result;
			if (simpleNumberPool.TryGetValue(i, out result)) {
				return result;
			}

			simpleNumberPool.Add(i, result = string.Format("{0}", i));
			return result;
		}

		public static void Reset()
		{
			timeNumberPool.Clear();
			scoreNumberPool.Clear();
			simpleNumberPool.Clear();
		}
	}
}
