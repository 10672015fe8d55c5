/*
 * Exception that only passes a message and its causing inner exception to the base class.
 */
using System;

namespace ZenvaLix.Search.Exceptions
{
    public class CatalogSlugAdornerException : Exception
    {
        public CatalogSlugAdornerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
