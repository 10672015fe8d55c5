using System;

namespace ZenvaLix.Exceptions
{
    /// <summary>
    /// Exception thrown when a change to a product cannot be made, such as a SKU already taken by
    /// another product family.
    /// </summary>
    public class ProductException : Exception
    {
        public ProductException(string message) : base(message)
        {
        }
    }
}
