/*
 * Sealed, serializable exception that must be built with a message, optionally wrapping an inner
 * exception. It defines no extra state and is excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class PaymentMethodNotFoundException : System.Exception
    {
        public PaymentMethodNotFoundException(string message) : base(message) { }
        public PaymentMethodNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
