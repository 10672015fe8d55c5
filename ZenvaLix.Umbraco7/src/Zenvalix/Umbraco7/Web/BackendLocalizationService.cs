/*
 * Exposes the OnInit of UmbracoEnsuredPage as a service call, so its start-of-page work can be run
 * on demand.
 */
namespace ZenvaLix.Umbraco7.Web
{
    using ZenvaLix.Presentation.Web.Pages;
    using Umbraco.Web.UI.Pages;

    public class BackendLocalizationService : UmbracoEnsuredPage, IBackendLocalizationService
    {
        public void EnsureBackendCulture()
        {
            OnInit(System.EventArgs.Empty);
        }
    }
}
