/*
 * Holds a single integer setting for the digits of price-calculation precision.
 */
namespace ZenvaLix.Settings
{
  public class PriceCalculationSettings
  {
      public int NumberOfDigitsPrecision { get; set; }

  }
}
