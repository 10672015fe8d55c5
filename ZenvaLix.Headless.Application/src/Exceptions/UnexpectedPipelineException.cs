/*
 * Sealed, serializable exception that requires a message and optionally wraps an inner exception.
 * It adds no state and is excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class UnexpectedPipelineException : Exception
    {
        public UnexpectedPipelineException(string message) : base(message) { }
        public UnexpectedPipelineException(string message, Exception innerException) : base(message, innerException) { }
    }
}
