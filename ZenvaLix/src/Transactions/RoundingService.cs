/*
 * Rounds decimals to a digit count that is read once from PriceCalculationSettings at
 * construction.
 */
using ZenvaLix.Settings;

namespace ZenvaLix.Transactions
{
	public class RoundingService : IRoundingService
	{
		public RoundingService(PriceCalculationSettings configuration)
		{
			NumberOfDigitsPrecision = configuration.NumberOfDigitsPrecision;
		}
		int NumberOfDigitsPrecision { get; set; }

		public decimal Round(decimal input)
		{
			// The default midpoint mode rounds to even, so 2.345 at two digits gives 2.34.
			return System.Math.Round(input, NumberOfDigitsPrecision);
		}
	}
}
