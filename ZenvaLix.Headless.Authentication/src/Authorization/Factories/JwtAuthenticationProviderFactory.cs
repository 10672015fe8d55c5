/*
 * Creates JWT providers that share the injected validator. It accepts every scheme name, so a JWT
 * provider joins any request that uses the attribute.
 */
using System;
using ZenvaLix.Headless.Authentication.Authorization.Providers;

namespace ZenvaLix.Headless.Authentication.Authorization.Factories
{
    public class JwtAuthenticationProviderFactory : IAuthorizationProviderFactory
    {
        private readonly ISecurityTokenValidator _securityTokenValidator;

        public JwtAuthenticationProviderFactory(ISecurityTokenValidator securityTokenValidator)
        {
            _securityTokenValidator = securityTokenValidator ?? throw new ArgumentNullException(nameof(securityTokenValidator));
        }
        
        /// <summary>
        /// True for any input, including the empty string. The attribute therefore matches it for
        /// every listed scheme and also treats it as a default provider.
        /// </summary>
        public bool CanHandle(string authenticationScheme) 
            => true;

        public IAuthorizationProvider CreateAuthorizationProvider() 
            => new JwtAuthenticationProvider(_securityTokenValidator);
    }
}
