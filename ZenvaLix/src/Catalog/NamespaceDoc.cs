namespace ZenvaLix.Catalog
{
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;

    /// <summary>
    /// Empty class that exists only to hang documentation for the ZenvaLix.Catalog namespace on.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
