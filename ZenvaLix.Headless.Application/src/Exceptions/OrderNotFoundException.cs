/*
 * Sealed, serializable exception offering parameterless, message and message-plus-inner
 * constructors, each forwarding directly to Exception. It keeps no additional state.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class OrderNotFoundException : System.Exception
    {
        public OrderNotFoundException() { }
        public OrderNotFoundException(string message) : base(message) { }
        public OrderNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
