/*
 * String helpers: FormatWith wraps String.Format, and the TryParse variants return null instead of
 * throwing when the text, null included, does not parse.
 */
using System;

namespace ZenvaLix.Extensions
{
	public static class StringExtensions
	{
		public static string FormatWith(this string format, params object[] args)
		{
			return String.Format(format, args);
		}

		public static int? TryParseInt(this string @this)
		{
			int parsedValue;
			if (Int32.TryParse(@this, out parsedValue))
				return parsedValue;
			return null;
		}

		public static Guid? TryParseGuid(this string @this)
		{
			Guid guid;
			if (Guid.TryParse(@this, out guid))
				return guid;
			return null;
		}
	}
}
