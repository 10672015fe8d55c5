/*
 * Sealed, serializable exception with parameterless, message and message-plus-inner constructors.
 * It holds nothing beyond the base Exception data, and ExcludeFromCodeCoverage keeps coverage
 * reports from counting it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class OrderPropertyNotFoundException : Exception
    {
        public OrderPropertyNotFoundException()
        { }

        public OrderPropertyNotFoundException(string message) : base(message)
        { }

        public OrderPropertyNotFoundException(string message, Exception innerException) : base(message, innerException)
        { }

    }
}
