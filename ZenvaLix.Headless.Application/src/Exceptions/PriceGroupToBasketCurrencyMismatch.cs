/*
 * Sealed, serializable exception with parameterless, message and message-plus-inner constructors,
 * each forwarding to Exception. It keeps no further state and is excluded from coverage
 * measurement.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class PriceGroupToBasketCurrencyMismatch : System.Exception
    {
        public PriceGroupToBasketCurrencyMismatch() { }
        public PriceGroupToBasketCurrencyMismatch(string message) : base(message) { }
        public PriceGroupToBasketCurrencyMismatch(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
