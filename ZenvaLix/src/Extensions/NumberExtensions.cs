/*
 * Formats decimals and doubles as text: currency amounts use the current culture and a pattern
 * chosen by the configured price precision, while invariant strings always show two decimals with
 * a period; null gives an empty string.
 */
using System.Globalization;
using ZenvaLix.Infrastructure;
using ZenvaLix.Settings;

namespace ZenvaLix.Extensions
{
	public static class NumberExtensions
	{
		public static string ToCurrencyAmount(this decimal value)
		{
			return ToCurrencyAmount(value as decimal?);
		}

		public static string ToCurrencyAmount(this decimal? value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			PriceCalculationSettings settings = ObjectFactory.Instance.Resolve<PriceCalculationSettings>();

			switch (settings.NumberOfDigitsPrecision)
			{
				// In an en-US culture, 1234.56 gives 1,235 at precision 0 and 1,234.56 at
				// precision 2; any other precision shows two to four decimals, so 1234.5678 stays
				// 1,234.5678.
				case 0:
					return value.Value.ToString("#,0");
				case 2:
					return value.Value.ToString("#,0.00");
				default:
					return value.Value.ToString("#,0.00##");
			}
		}

		public static string ToInvariantString(this double? value)
		{
			if (value == null)
				return string.Empty;
			return value.Value.ToString("0.00", NumberFormatInfo.InvariantInfo);
		}

		public static string ToInvariantString(this decimal? value)
		{
			if (value == null)
				return string.Empty;
			return value.Value.ToInvariantString();
		}

		public static string ToInvariantString(this decimal value)
		{
			return value.ToString("0.00", NumberFormatInfo.InvariantInfo);
		}

    }
}
