/*
 * Applies a getter to an object, or returns default(TValue) when the object is null.
 */
using System;

namespace ZenvaLix.Extensions
{
	public static class ValueExtensions
	{
		public static TValue GetValue<TSource, TValue>(this TSource source, Func<TSource, TValue> getter) where TSource : class
		{
			if (source == null)
				return default(TValue);
			return getter.Invoke(source);
		}
	}
}
