/*
 * Gathers identities before the standard Web API check. The comma-separated scheme list picks
 * factories from the container, each factory builds a provider, and every non-null identity is
 * attached to the request principal. Providers whose factory accepts the empty scheme also run as
 * defaults, unless a provider of the same type was already chosen. The final allow or deny comes
 * from the base attribute's user and role rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Web.Http;
using System.Web.Http.Controllers;
using ZenvaLix.Headless.Authentication.Authorization.Factories;
using ZenvaLix.Headless.Authentication.Authorization.Providers;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.Authentication
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple=true)]
    public class AuthorizeAttribute : System.Web.Http.AuthorizeAttribute
    {
        public string AuthenticationSchemes { get; set; }

        /// <summary>
        /// Resolved from the container on every access, so each use below repeats the lookup.
        /// </summary>
        private IList<IAuthorizationProviderFactory> _authorizationProviderFactory => 
            ObjectFactory.Instance.ResolveAll<IAuthorizationProviderFactory>().ToList();

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            if (actionContext.RequestContext.Principal == null)
                actionContext.RequestContext.Principal = new ClaimsPrincipal();
                
            if (!(actionContext.RequestContext.Principal is ClaimsPrincipal claimsPrincipal))
                return base.IsAuthorized(actionContext);
            
            // This query is lazy. It runs once for AddIdentities and again for the new principal,
            // so each provider authenticates twice.
            var claimsIdentities = GetAuthorizationProviders()
                .Select(p => p.Authenticate(actionContext.Request))
                .Where(identity => identity != null);
                
            claimsPrincipal.AddIdentities(claimsIdentities);
            // Replaces the principal with one built from only these identities, and the base check
            // runs against it.
            actionContext.ControllerContext.RequestContext.Principal = new ClaimsPrincipal(claimsIdentities);
            return base.IsAuthorized(actionContext);
        }

        private IReadOnlyCollection<IAuthorizationProvider> GetAuthorizationProviders()
        {
            // With no schemes the list is empty and only default providers run. Entries are not
            // trimmed: "Basic, Bearer" yields " Bearer".
            var schemes = AuthenticationSchemes?.Split(',') ?? Array.Empty<string>();
            var accepted = schemes.SelectMany(scheme => _authorizationProviderFactory.Where(factory => factory.CanHandle(scheme))).Select(factory => factory.CreateAuthorizationProvider());

            // Example: for "Basic", both the Basic and JWT factories match, so both providers are
            // accepted. The JWT default is then dropped as a duplicate type.
            var defaultProviders = _authorizationProviderFactory.Where(factory => factory.CanHandle(string.Empty))
                .Select(factory => factory.CreateAuthorizationProvider())
                .Where(provider => accepted.All(x => x.GetType() != provider.GetType()));
            
            return accepted.Concat(defaultProviders).ToList();
        }
    }
}
