namespace ZenvaLix.Transactions
{
    /// <summary>
    /// Both currency names must be known and non-empty, otherwise InvalidOperationException is
    /// thrown. A zero amount is still converted and gives zero.
    /// </summary>
    public interface ICurrencyConversionService
    {
        /// <summary>
        /// Convert the supplied value from a specific currency to another, returning the converted value. 
        /// Please note that if the from or to currencies are <c>null</c> or empty an <see cref="System.InvalidOperationException"/> 
        /// will be thrown.
        /// </summary>
        /// <param name="fromCurrency">The from currency name.</param>
        /// <param name="toCurrency">To currency name.</param>
        /// <param name="amount">The amount to convert.</param>
        /// <returns>The convert amount.</returns>
        /// <exception cref="System.InvalidOperationException">The from or two currency values were null or empty OR the
        /// currency names specified did not match any known currencies.</exception>
        decimal Convert(string fromCurrency, string toCurrency, decimal amount);
    }
}
