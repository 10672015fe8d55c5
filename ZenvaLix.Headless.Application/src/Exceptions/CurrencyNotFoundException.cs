/*
 * Sealed, serializable exception that always requires a message, optionally with an inner
 * exception. It adds no fields and is excluded from coverage measurement.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class CurrencyNotFoundException : Exception
    {
        public CurrencyNotFoundException(string message) : base(message)
        { }

        public CurrencyNotFoundException(string message, Exception innerException) : base(message, innerException)
        { }

    }
}
