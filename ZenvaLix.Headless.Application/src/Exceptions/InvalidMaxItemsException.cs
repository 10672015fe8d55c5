/*
 * Unsealed exception with the three conventional constructors, each forwarding to Exception. It
 * has no Serializable attribute and adds no state.
 */
using System;

namespace ZenvaLix.Headless.Application.Exceptions
{
    public class InvalidMaxItemsException : Exception
    {
        public InvalidMaxItemsException()
        {
        }

        public InvalidMaxItemsException(string message) : base(message)
        {
        }

        public InvalidMaxItemsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
