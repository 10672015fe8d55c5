/*
 * Satisfies the backend-culture interface with a no-op, so EnsureBackendCulture changes nothing.
 */
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Umbraco8.Web
{
    public class BackendLocalizationService : IBackendLocalizationService
    {
        public virtual void EnsureBackendCulture()
        {

        }
    }
}
