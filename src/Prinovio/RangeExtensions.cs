/*
 * Adds two helpers to UnityEngine.SocialPlatforms.Range, which holds a start and a count: the last
 * index it covers, and a half-open membership test.
 */
using UnityEngine.SocialPlatforms;

namespace Prinovio
{
	internal static class RangeExtensions
	{
		public static int Last(this Range range)
		{
			if (range.count == 0)
			{
				throw new System.InvalidOperationException("Empty range has no to()");
			}
			// For example, from 5 with count 3 gives 7.
			return range.from + range.count - 1;
		}

		public static bool Contains(this Range range, int num)
		{
			return (num >= range.from && num < range.from + range.count);
		}
	}
}
