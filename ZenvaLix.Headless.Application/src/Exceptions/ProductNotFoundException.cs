/*
 * Sealed, serializable exception that always takes a message and may wrap an inner exception. It
 * adds nothing beyond Exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class ProductNotFoundException : Exception
    {
        public ProductNotFoundException(string message) : base(message) { }
        public ProductNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
