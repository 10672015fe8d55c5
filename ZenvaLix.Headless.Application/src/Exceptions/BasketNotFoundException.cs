/*
 * Sealed, serializable exception with the three standard constructors, including a parameterless
 * one. It adds no state, and ExcludeFromCodeCoverage keeps it out of coverage reports.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class BasketNotFoundException : System.Exception
    {
        public BasketNotFoundException() { }
        public BasketNotFoundException(string message) : base(message) { }
        public BasketNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }

    }
}
