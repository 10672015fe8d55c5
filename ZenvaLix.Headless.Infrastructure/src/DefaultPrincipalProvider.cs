/*
 * Supplies the current user from the HTTP context reached through the injected accessor; Current
 * is null when there is no context or its User is not a ClaimsPrincipal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;
using ZenvaLix.Headless.Application;

namespace ZenvaLix.Headless.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public class DefaultPrincipalProvider : IPrincipalProvider
    {
        private readonly IHttpContextAccessor _contextAccessor;

        public ClaimsPrincipal Current => _contextAccessor.HttpContext?.User as ClaimsPrincipal;

        public DefaultPrincipalProvider(IHttpContextAccessor contextAccessor)
        {
            _contextAccessor = contextAccessor ?? throw new ArgumentNullException(nameof(contextAccessor));
        }
    }
}
