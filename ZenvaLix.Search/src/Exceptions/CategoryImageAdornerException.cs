/*
 * Exception that only hands a message and the inner exception behind it to the base class.
 */
using System;

namespace ZenvaLix.Search.Exceptions
{
    public class CategoryImageAdornerException : Exception
    {
        public CategoryImageAdornerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
