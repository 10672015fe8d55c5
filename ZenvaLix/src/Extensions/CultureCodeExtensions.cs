using System;
using System.Globalization;

namespace ZenvaLix.Extensions
{
	public static class CultureCodeExtensions
	{
		/// <summary>
		/// Reads a culture name such as "en-US" into its CultureInfo. Null, blank or unknown names
		/// give false and a null culture instead of throwing.
		/// </summary>
		public static bool TryParseCultureInfo(this string @this, out CultureInfo cultureInfo)
		{
			cultureInfo = null;
			if (string.IsNullOrWhiteSpace(@this))
				return false;

			try
			{
				cultureInfo = CultureInfo.GetCultureInfo(@this);
				return true;
			}
			catch (CultureNotFoundException)
			{
				return false;
			}
		}
	}
}
