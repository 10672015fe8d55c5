/*
 * Unsealed, serializable exception with the full conventional set: parameterless, message,
 * message-plus-inner, and a protected SerializationInfo constructor for deserialization and
 * derived types. It adds no fields and is excluded from coverage.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class OrderLineNotFoundException : Exception
    {
        public OrderLineNotFoundException() { }
        public OrderLineNotFoundException(string message) : base(message) { }
        public OrderLineNotFoundException(string message, Exception innerException) : base(message, innerException) { }
        protected OrderLineNotFoundException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
