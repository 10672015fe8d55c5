using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Extensions
{
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Leaves out the null items, keeping the others in order.
		/// </summary>
		public static IEnumerable<T> Compact<T>(this IEnumerable<T> source) where T : class
		{
			return source.Where(item => item != null);
		}
	}
}
