/*
 * Creates the provider for the Basic scheme. It accepts only the exact, case-sensitive name
 * "Basic" and gives each new provider the one validator injected here.
 */
using System;
using ZenvaLix.Headless.Authentication.Authorization.Providers;

namespace ZenvaLix.Headless.Authentication.Authorization.Factories
{
    public class BasicAuthenticationProviderFactory : IAuthorizationProviderFactory
    {
        private readonly ISecurityTokenValidator _securityTokenValidator;

        public BasicAuthenticationProviderFactory(ISecurityTokenValidator securityTokenValidator)
        {
            _securityTokenValidator = securityTokenValidator ?? throw new ArgumentNullException(nameof(securityTokenValidator));
        }

        /// <summary>
        /// Plain string equality, so "basic", null or the empty string used to probe for default
        /// providers all return false.
        /// </summary>
        public bool CanHandle(string authenticationScheme)
            => authenticationScheme == Constants.BASIC_SCHEME;

        public IAuthorizationProvider CreateAuthorizationProvider()
            => new BasicAuthenticationProvider(_securityTokenValidator);
    }
}
