/*
 * Exception that only hands its message and causing inner exception on to the base class.
 */
using System;

namespace ZenvaLix.Search.Exceptions
{
    public class ProductSlugAdornerException : Exception
    {
        public ProductSlugAdornerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
