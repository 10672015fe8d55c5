/*
 * Unsealed, serializable exception with the conventional constructors plus a protected
 * SerializationInfo constructor. That constructor lets runtime serialization rebuild the object
 * and lets subclasses chain to it. It defines no fields of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class ClientNotFoundException : Exception
    {
        public ClientNotFoundException() { }
        public ClientNotFoundException(string message) : base(message) { }
        public ClientNotFoundException(string message, Exception innerException) : base(message, innerException) { }
        protected ClientNotFoundException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
