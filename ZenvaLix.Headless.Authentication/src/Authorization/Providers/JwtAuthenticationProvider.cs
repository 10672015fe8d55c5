/*
 * Turns a Bearer Authorization header into a claims identity. Authenticate filters the header and
 * asks the injected validator whether it can read the parameter, then ValidateToken validates it
 * and builds an identity typed with the Bearer scheme. A null result at any step means this
 * provider does not authenticate the request.
 */
using System;
using System.Net.Http;
using System.Security.Claims;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Authentication.Authorization.Providers
{
    public class JwtAuthenticationProvider : IAuthorizationProvider
    {
        private readonly ISecurityTokenValidator _securityTokenValidator;
        
        public JwtAuthenticationProvider(ISecurityTokenValidator securityTokenValidator)
        {
            // A null validator fails here at construction rather than on the first request.
            _securityTokenValidator = securityTokenValidator ?? throw new ArgumentNullException(nameof(securityTokenValidator));
        }
        
        public ClaimsIdentity Authenticate(HttpRequestMessage context)
        {
            var authorization = context.Headers.Authorization;
            
            // Only the exact, case-sensitive Bearer scheme with a non-blank parameter is handled.
            if (authorization == null || authorization.Parameter.IsNullOrWhiteSpace() || authorization.Scheme != Constants.BEARER_SCHEME)
                return null;

            var securityToken = authorization.Parameter;

            // Unreadable tokens are rejected before Validate is ever called, keeping the
            // validator's order of calls.
            if (_securityTokenValidator.CanReadToken(securityToken))
                return ValidateToken(securityToken);

            return null;
        }
        
        private  ClaimsIdentity ValidateToken(string securityToken)
        {
            // A null token means validation failed and no identity is produced.
            var token = _securityTokenValidator.Validate(securityToken, out var claims);

            if (token is null)
                return null;
            
            var claimIdentity = new ClaimsIdentity(Constants.BEARER_SCHEME);
            // The client id is stored twice, as the custom client id claim and as the standard
            // name identifier.
            claimIdentity.AddClaim(new Claim(Constants.CLAIM_TYPES_CLIENT_ID, token.ClientId));
            claimIdentity.AddClaim(new Claim(ClaimTypes.NameIdentifier, token.ClientId));
            // Unlike Basic, validator claims are appended after the client id claims.
            claimIdentity.AddClaims(claims);

            return claimIdentity;
        }
    }
}
