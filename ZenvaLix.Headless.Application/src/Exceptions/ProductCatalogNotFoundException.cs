/*
 * Sealed, serializable exception requiring a message, with an optional inner exception. It defines
 * no further members and is excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [System.Serializable]
    [ExcludeFromCodeCoverage]
    public sealed class ProductCatalogNotFoundException : System.Exception
    {
        public ProductCatalogNotFoundException(string message) : base(message) { }
        public ProductCatalogNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
