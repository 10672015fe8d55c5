/*
 * Try-pattern mapping from node content to a URL string returned through an out parameter.
 */
namespace ZenvaLix.Tree
{
    public interface ITreeNodeTypeToUrlConverter
    {
        bool TryConvert(ITreeNodeContent treeNodeContent, out string url);
    }
}
