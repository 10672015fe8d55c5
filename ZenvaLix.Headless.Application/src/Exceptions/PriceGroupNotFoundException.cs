/*
 * Declares a sealed, serializable exception type that is left out of code coverage, with the three
 * usual Exception constructors.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    /// <summary>
    /// Thrown when no price group matches the id.
    /// </summary>
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class PriceGroupNotFoundException : System.Exception
    {
        /// <summary>
        /// With no arguments, the exception keeps the default message and has no inner exception.
        /// </summary>
        public PriceGroupNotFoundException() { }
        public PriceGroupNotFoundException(string message) : base(message) { }
        public PriceGroupNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
