namespace ZenvaLix.Tree
{
    /// <summary>
    /// A whole tree: its root node and the children of any node. The back-office tree
    /// ("TreeServiceShell") and the content and image pickers are each one.
    /// </summary>
    public interface ITreeContentService : ITreeRootProvider, ITreeChildProvider
    {
    }
}
