/*
 * Sealed, serializable exception with parameterless, message and message-plus-inner constructors.
 * It holds only what Exception provides, and ExcludeFromCodeCoverage removes it from coverage
 * reports.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class ShippingMethodPriceNotFoundException : System.Exception
    {
        public ShippingMethodPriceNotFoundException() { }
        public ShippingMethodPriceNotFoundException(string message) : base(message) { }
        public ShippingMethodPriceNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
