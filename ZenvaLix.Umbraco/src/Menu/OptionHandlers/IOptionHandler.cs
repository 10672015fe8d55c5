using ZenvaLix.Tree;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers
{
    /// <summary>
    /// Maps a tree node option to the context-menu action of the host that handles it.
    /// </summary>
    public interface IOptionHandler
    {
        bool Supports(ITreeNodeOption type);

        IAction GetAction(ITreeNodeOption type);
    }
}
