/*
 * Checks basic-style credentials. The token is base64 text decoded as ISO-8859-1 into
 * "clientId:secret", split on the colon, and the secret is compared with the one the
 * authentication service holds for that client. CanReadToken only tests that parsing succeeds.
 * Validate returns the parsed token on a match and null otherwise, and leaves claims empty.
 */
using System;
using System.Security.Claims;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication.Authorization;

namespace ZenvaLix.Headless.API.Infrastructure.SecurityTokenValidators
{
    public class BasicAuthenticationSecurityTokenValidator : ISecurityTokenValidator
    {
        private readonly IAuthenticationService _authenticationService;

        public BasicAuthenticationSecurityTokenValidator(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService ?? throw new ArgumentNullException(nameof(authenticationService));
        }
        
        public bool CanReadToken(string securityToken)
        {
            // The parsed token is discarded; only whether the value splits into exactly two parts
            // matters here.
            return TryParseToken(securityToken, out _);
        }

        public SecurityToken Validate(string token, out Claim[] claims)
        {
            // Claims are never filled, so a caller can rely only on the returned token to tell
            // success.
            claims = Array.Empty<Claim>();

            try
            {
                TryParseToken(token, out var securityToken);
                var client = _authenticationService.GetClient(securityToken.ClientId);
                // Plain ordinal string equality with the stored secret; a wrong secret gives null
                // rather than an exception.
                return securityToken.Secret == client.Secret ? securityToken : null;
            }
            catch (ClientNotFoundException)
            {
                // An unknown client id counts as a failed login, not an error.
                return null;
            }
        }

        private static bool TryParseToken(string @in, out SecurityToken token)
        {
            token = null;
            
            // here the passed in value will be un-encoded to see if credentials are passed as base64
            var encoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            try
            {
                var base64AsBytes = Convert.FromBase64String(@in);
                var stringifiedBase64 = encoding.GetString(base64AsBytes);
                
                var splittedUnencodedToken = stringifiedBase64.Split(':');
                
                // Exactly two parts are needed, so a secret holding a colon fails: "id:a:b" splits
                // into three parts and returns false.
                if (splittedUnencodedToken.Length == 2)
                {
                    token = new SecurityToken { ClientId = splittedUnencodedToken[0], Secret = splittedUnencodedToken[1] };
                    return true;
                }
            }
            catch (FormatException)
            {
                // Input that is not valid base64 ends as false instead of propagating.
                return false;
            }

            return false;
        }
    }
}
