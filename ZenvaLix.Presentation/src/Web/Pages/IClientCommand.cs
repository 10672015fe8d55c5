/*
 * Carries a settable client command string for any element that implements it.
 */
namespace ZenvaLix.Presentation.Web.Pages
{
    public interface IClientCommand
    {
        string ClientCommand { get; set; }
    }
}
