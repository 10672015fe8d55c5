/*
 * Turns a request's Basic Authorization header into a claims identity. Authenticate filters the
 * header and asks the validator whether it can read the parameter. ValidateToken then builds an
 * identity from the validated token's client id. A wrong header or a rejected token yields null,
 * so other providers can still answer.
 */
using System;
using System.Net.Http;
using System.Security.Claims;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Authentication.Authorization.Providers
{
    public class BasicAuthenticationProvider : IAuthorizationProvider
    {
        private readonly ISecurityTokenValidator _securityTokenValidator;

        public BasicAuthenticationProvider(ISecurityTokenValidator securityTokenValidator)
        {
            _securityTokenValidator = securityTokenValidator ?? throw new ArgumentNullException(nameof(securityTokenValidator));
        }

        public ClaimsIdentity Authenticate(HttpRequestMessage context)
        {
            var authorization = context.Headers.Authorization;
            
            // The scheme comparison is case-sensitive, so "basic" is ignored. A missing header, or
            // an empty or whitespace parameter, also returns null.
            if (authorization == null || authorization.Parameter.IsNullOrWhiteSpace() || authorization.Scheme != Constants.BASIC_SCHEME)
                return null;

            var securityToken = authorization.Parameter;

            if (_securityTokenValidator.CanReadToken(securityToken))
                return ValidateToken(securityToken);

            return null;
        }
        
        private ClaimsIdentity ValidateToken(string securityToken)
        {
            // The out claims are discarded; only the token's ClientId reaches the identity.
            var token = _securityTokenValidator.Validate(securityToken, out var claims);

            if (token is null)
                return null;
            
            // The authentication type is "Basic", which also makes the identity count as
            // authenticated.
            var claimIdentity = new ClaimsIdentity(Constants.BASIC_SCHEME);
            // The client id is stored twice, under the custom ClientId type and as NameIdentifier.
            claimIdentity.AddClaim(new Claim(Constants.CLAIM_TYPES_CLIENT_ID, token.ClientId));
            claimIdentity.AddClaim(new Claim(ClaimTypes.NameIdentifier, token.ClientId));

            return claimIdentity;
        }
        
    }
}
