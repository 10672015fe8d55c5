/*
 * Single-method contract for ensuring the backend culture; it takes no arguments and returns
 * nothing.
 */
namespace ZenvaLix.Presentation.Web.Pages
{
    public interface IBackendLocalizationService
    {
        void EnsureBackendCulture();
    }
}
