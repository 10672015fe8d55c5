/*
 * Pairs a check for whether a tree node option is handled with the Umbraco IAction that carries it
 * out.
 */
using umbraco.interfaces;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers
{
    public interface IOptionHandler
    {
        bool Supports(ITreeNodeOption type);
        IAction GetAction(ITreeNodeOption type);
    }
}
