/*
 * Sealed, serializable exception with parameterless, message and message-plus-inner constructors.
 * It stores nothing beyond what Exception already holds and is excluded from coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class CountryNotFoundException : Exception
    {
        public CountryNotFoundException()
        { }

        public CountryNotFoundException(string message) : base(message)
        { }

        public CountryNotFoundException(string message, Exception innerException) : base(message, innerException)
        { }

    }
}
