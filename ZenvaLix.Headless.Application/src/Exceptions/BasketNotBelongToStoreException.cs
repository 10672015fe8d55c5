/*
 * Sealed, serializable exception holding only the base message and optional inner exception. It
 * has no parameterless constructor, so every throw must supply a message.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class BasketNotBelongToStoreException : System.Exception
    {
        public BasketNotBelongToStoreException(string message) : base(message)
        {
        }

        public BasketNotBelongToStoreException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
