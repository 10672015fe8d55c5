namespace ZenvaLix
{
    /// <summary>
    /// The namespace doc.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
