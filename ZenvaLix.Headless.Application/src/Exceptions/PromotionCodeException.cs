/*
 * Sealed, serializable exception with parameterless, message and message-plus-inner constructors.
 * All of them forward to Exception, and it adds no properties or fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class PromotionCodeException : System.Exception
    {
        public PromotionCodeException() { }
        public PromotionCodeException(string message) : base(message) { }
        public PromotionCodeException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
