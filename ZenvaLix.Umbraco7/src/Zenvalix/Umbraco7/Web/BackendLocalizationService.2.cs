/*
 * Runs UmbracoEnsuredPage's init step directly, outside the page lifecycle, each time
 * EnsureBackendCulture is called.
 */
using System;
using ZenvaLix.Presentation.Web.Pages;
using Umbraco.Web.UI.Pages;

namespace ZenvaLix.Umbraco7.Web
{
    public class BackendLocalizationService : UmbracoEnsuredPage, IBackendLocalizationService
    {
        public void EnsureBackendCulture()
        {
            OnInit(new EventArgs());
        }
    }
}
