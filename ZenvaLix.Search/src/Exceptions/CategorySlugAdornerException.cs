/*
 * Exception that forwards a message and the causing inner exception to the base class, nothing
 * more.
 */
using System;

namespace ZenvaLix.Search.Exceptions
{
    public class CategorySlugAdornerException : Exception
    {
        public CategorySlugAdornerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
