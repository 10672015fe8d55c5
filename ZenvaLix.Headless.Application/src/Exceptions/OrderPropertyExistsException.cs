/*
 * Unsealed, serializable exception that requires a message. The single-string constructor's
 * parameter s is just the message handed to Exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class OrderPropertyExistsException : Exception
    {
        public OrderPropertyExistsException(string s) : base(s) { }

        public OrderPropertyExistsException(string message, Exception innerException) : base(message, innerException) { }

    }
}
