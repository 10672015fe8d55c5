/*
 * Sealed, serializable exception with only message and message-plus-inner constructors. With no
 * parameterless form, a message is always required when it is thrown.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class MissingBillingAddressOnOrderException : System.Exception
    {
        public MissingBillingAddressOnOrderException(string message) : base(message) { }
        public MissingBillingAddressOnOrderException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
