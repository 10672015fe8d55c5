/*
 * Unsealed, serializable exception that always takes a message and optionally an inner exception.
 * The protected SerializationInfo constructor lets runtime serialization and subclasses rebuild
 * it. It stores no additional data.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Runtime.Serialization;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class InvalidTokenException : Exception
    {
        public InvalidTokenException(string message) : base(message) { }
        public InvalidTokenException(string message, Exception innerException) : base(message, innerException) { }

        protected InvalidTokenException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
