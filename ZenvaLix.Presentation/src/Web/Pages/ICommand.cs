/*
 * Command contract: Execute runs with a CommandArgs argument and returns nothing.
 */
namespace ZenvaLix.Presentation.Web.Pages
{
    public interface ICommand
    {
        void Execute(CommandArgs args);
    }
}
