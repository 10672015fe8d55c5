/*
 * Supplies the claims value provider used by parameters marked with the claim binding attribute,
 * taking claims from the request principal's identity.
 */
using System.Security.Claims;
using System.Web.Http.Controllers;
using System.Web.Http.ValueProviders;

namespace ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder
{
    /// <summary>
    /// Processes the Identity Claims as value providers.
    /// </summary>
    internal class ClaimsValueProviderFactory : ValueProviderFactory
    {
        public override IValueProvider GetValueProvider(HttpActionContext actionContext)
        {
            if (actionContext.RequestContext.Principal.Identity is ClaimsIdentity identity)
            {
                return new ClaimsValueProvider(identity);
            }

            // When the identity is not claims-based, no provider is returned and no claim values
            // are offered.
            return null;
        }
    }
}
