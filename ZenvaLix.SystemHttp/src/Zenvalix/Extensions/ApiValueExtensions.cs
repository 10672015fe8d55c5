using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ZenvaLix.Extensions
{
	/// <summary>
	/// Reading helpers for the values the v2 API receives and sends.
	/// </summary>
	public static class ApiValueExtensions
	{
		public static bool IsNullOrEmpty(this string @this)
		{
			return string.IsNullOrEmpty(@this);
		}

		public static bool IsNullOrEmpty(this IEnumerable @this)
		{
			return @this == null || !@this.Cast<object>().Any();
		}

		/// <summary>
		/// Leaves out null and empty strings, e.g. a missing image id.
		/// </summary>
		public static IEnumerable<string> CompactStrings(this IEnumerable<string> @this)
		{
			return @this.Where(x => !string.IsNullOrEmpty(x));
		}

		/// <summary>
		/// Splits on the separators and trims each part; empty parts are dropped and null gives no
		/// parts. "g1, g2" gives "g1" and "g2".
		/// </summary>
		public static string[] SplitAndTrim(this string @this, params char[] separators)
		{
			if (@this == null)
				return new string[0];

			return @this.Split(separators, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim())
				.Where(x => x.Length > 0)
				.ToArray();
		}

		/// <summary>
		/// The guid the text holds, or Guid.Empty when it holds none (e.g. a numeric node id).
		/// </summary>
		public static Guid ToGuidOrEmpty(this string @this)
		{
			Guid guid;
			return Guid.TryParse(@this, out guid) ? guid : Guid.Empty;
		}

		/// <summary>
		/// Converts the token to T, giving false instead of throwing when it does not fit.
		/// </summary>
		public static bool TryParseObject<T>(this JToken @this, out T result)
		{
			try
			{
				result = @this.ToObject<T>();
				return true;
			}
			catch (Exception)
			{
				result = default(T);
				return false;
			}
		}
	}
}
