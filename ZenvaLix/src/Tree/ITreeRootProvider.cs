/*
 * Supplies the top node content of a tree, and takes no arguments.
 */
namespace ZenvaLix.Tree
{
    public interface ITreeRootProvider
    {
        ITreeNodeContent GetRoot();
    }
}
