/*
 * Checks bearer JWTs by handing the token and a fixed UTF-8 key to the authentication service. On
 * success it copies every claim from the result to the caller. It then builds a SecurityToken
 * whose ClientId comes from the "clientId" claim. Any exception from validation yields null with
 * empty claims.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication.Authorization;

namespace ZenvaLix.Headless.API.Infrastructure.SecurityTokenValidators
{
    public class JwtAuthenticationSecurityTokenValidator : ISecurityTokenValidator
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly byte[] _tokenKey;

        public JwtAuthenticationSecurityTokenValidator(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService ?? throw new ArgumentNullException(nameof(authenticationService));
            // The signing key is the UTF-8 bytes of the key AuthenticationService signs access
            // tokens with, and is fixed for the validator's lifetime.
            _tokenKey = Encoding.UTF8.GetBytes("ACCESS_TOKEN_SIGNING_KEY");
        }

        public bool CanReadToken(string securityToken)
        {
            // Accepts every string, so all rejection happens in Validate.
            return true;
        }

        public SecurityToken Validate(string token, out Claim[] claims)
        {
            claims = Array.Empty<Claim>();
            try
            {
                var result = _authenticationService.ValidateToken(token, _tokenKey, true, CancellationToken.None);
                
                // Claims are copied before the token is built, so on success they reach the caller
                // even when ClientId ends up null.
                claims = result.Claims.ToArray();
                
                var securityToken = new SecurityToken
                {
                    ClientId = result.Claims.FirstOrDefault(x => x.Type == "clientId")?.Value,
                };

                return securityToken;
            }
            catch (Exception)
            {
                // Every exception type lands here; a throw inside ValidateToken leaves claims as
                // the empty array set above.
                return null;
            }
        }
    }
}
