/*
 * Maps tree node options to Umbraco menu actions, with a Supports test.
 */
using ZenvaLix.Tree;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers
{
    public interface IOptionHandler
    {
        bool Supports(ITreeNodeOption type);

        IAction GetAction(ITreeNodeOption type);
    }
}
