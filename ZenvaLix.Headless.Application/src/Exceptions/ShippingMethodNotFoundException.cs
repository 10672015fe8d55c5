/*
 * Sealed, serializable exception with parameterless, message and message-plus-inner constructors,
 * each passing straight to Exception. It stores no extra data and is excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class ShippingMethodNotFoundException : System.Exception
    {
        public ShippingMethodNotFoundException() { }
        public ShippingMethodNotFoundException(string message) : base(message) { }
        public ShippingMethodNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
