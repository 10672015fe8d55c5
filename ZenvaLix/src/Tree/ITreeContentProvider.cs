/*
 * Child provider that also reports, through Supports, which node type strings it handles.
 */
namespace ZenvaLix.Tree
{
    public interface ITreeContentProvider : ITreeChildProvider
    {
        bool Supports(string nodeType);
    }
}
