namespace ZenvaLix.Api
{
    /// <summary>
    /// The Api namespace provides additional low-level access to ZenvaLix managers and helper classes
    /// </summary>
    class NamespaceDoc
    {
    }
}
