/*
 * Unsealed exception with parameterless, message and message-plus-inner constructors. It carries
 * no attributes and adds no state to Exception.
 */
using System;

namespace ZenvaLix.Headless.Application.Exceptions
{
    public class StoreNotFoundException : Exception
    {
        public StoreNotFoundException()
        {
        }

        public StoreNotFoundException(string message) : base(message)
        {
        }

        public StoreNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
