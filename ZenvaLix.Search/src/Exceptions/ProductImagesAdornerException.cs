/*
 * Exception carrying just a message and the inner exception that caused it, passed to the base
 * class.
 */
using System;

namespace ZenvaLix.Search.Exceptions
{
    public class ProductImagesAdornerException : Exception
    {
        public ProductImagesAdornerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
