namespace ZenvaLix.Pipelines.Common
{
    /// <summary>
    /// Empty holder for namespace-level documentation of the common tasks.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
