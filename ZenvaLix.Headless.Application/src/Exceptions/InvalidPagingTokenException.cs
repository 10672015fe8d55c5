/*
 * Unsealed exception with parameterless, message and message-plus-inner constructors passing
 * straight to Exception. It defines no extra properties and carries no attributes.
 */
using System;

namespace ZenvaLix.Headless.Application.Exceptions
{
    public class InvalidPagingTokenException : Exception
    {
        public InvalidPagingTokenException()
        {
        }

        public InvalidPagingTokenException(string message) : base(message)
        {
        }

        public InvalidPagingTokenException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
