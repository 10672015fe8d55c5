/*
 * Sealed, serializable exception with only message and message-plus-inner constructors, so a
 * message is mandatory. It adds no properties and is excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class PaymentMethodNotBelongToStoreException : System.Exception
    {
        public PaymentMethodNotBelongToStoreException(string message) : base(message) { }
        public PaymentMethodNotBelongToStoreException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
