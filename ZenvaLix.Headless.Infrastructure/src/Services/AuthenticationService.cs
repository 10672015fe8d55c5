/*
 * Issues and verifies the JWTs for store clients, and the short-lived encrypted authorization
 * codes they exchange for tokens. A caller first gets an authorization code from
 * GenerateAuthorizationCode and later reads it back with DecryptAuthorizationCode. GenerateTokens
 * looks up the client through GetClientAsync and signs two tokens from one claims identity: a
 * five-minute access token and a ninety-day refresh token. RefreshToken checks a refresh token
 * with ValidateToken, confirms the store still exists, then reissues both tokens from the refresh
 * token's claims. Access and refresh tokens use separate signing keys, so a token signed with one
 * key fails validation against the other.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Dependencies are pulled from ObjectFactory in the parameterless constructor rather than
        /// injected, so they must be registered before this service is created.
        /// </summary>
        private readonly ILoggingService _logger;
        /// <summary>
        /// HMAC key for refresh tokens. It must differ from _tokenKey so that an access token is
        /// rejected where a refresh token is expected.
        /// </summary>
        private readonly byte[] _refreshTokenKey;
        private readonly ISessionFactory _sessionFactory;
        private readonly ISystemClock _systemClock;
        private readonly ITokenCryptoService _tokenCryptoService;
        private readonly byte[] _tokenKey;

        public AuthenticationService()
        {
            _tokenCryptoService = ObjectFactory.Instance.Resolve<ITokenCryptoService>();
            _sessionFactory = ObjectFactory.Instance.Resolve<ISessionFactory>();
            _logger = ObjectFactory.Instance.Resolve<ILoggingService>();
            _systemClock = ObjectFactory.Instance.Resolve<ISystemClock>();
            // Both keys are the UTF-8 bytes of fixed strings, so every instance signs and
            // validates with the same keys.
            _tokenKey = Encoding.UTF8.GetBytes("ACCESS_TOKEN_SIGNING_KEY");
            _refreshTokenKey = Encoding.UTF8.GetBytes("REFRESH_TOKEN_SIGNING_KEY");
        }

        public async Task<AuthorizationCodeContainer> DecryptAuthorizationCode(
            string code,
            CancellationToken token = default)
        {
            try
            {
                // Any failure other than TokenCryptoException propagates without being logged
                // here.
                var authorizationCodeContainer =
                    await _tokenCryptoService.DecryptToken<AuthorizationCodeContainer>(code, token);
                return authorizationCodeContainer;
            }
            catch (TokenCryptoException e)
            {
                _logger.Error<AuthenticationService>(e,
                    "Failed to decrypt authorization code. Code length: {length}" + code?.Length);
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        public Task<string> GenerateAuthorizationCode(
            int legacyStoreId,
            string storeId,
            string redirectUrl,
            string[] scopes,
            CancellationToken token)
        {
            // The code is valid for sixty seconds from the injected clock. The expiry is stored as
            // a "u" (universal sortable) string, so whoever checks it must parse that format.
            var expiresAt = _systemClock.UtcNow.AddSeconds(60);
            var container = new AuthorizationCodeContainer
            {
                ExpiresAt = expiresAt.ToString("u"),
                RedirectUrl = redirectUrl,
                ClientId = storeId,
                LegacyStoreId = legacyStoreId,
                Scopes = scopes
            };
            return _tokenCryptoService.EncryptToken(container, token);
        }

        public async Task<Tokens> GenerateTokens(string storeId, CancellationToken token = default,
            params string[] scopes)
        {
            var client = await GetClientAsync(storeId, token);

            // Both NameIdentifier and clientId carry the client GUID. RefreshToken later matches
            // the clientId claim against the caller's storeId.
            var userClaims = new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.NameIdentifier, client.Guid.ToString()),
                new Claim(ClaimTypes.Name, client.Name),
                new Claim("clientId", client.Guid.ToString()),
                new Claim("legacyStoreId", client.ProductCatalogGroupId.ToString())
            });

            // A null scopes array adds no scope claims. Each scope becomes its own "scope" claim.
            var scopeClaims = scopes?.Select(scope => new Claim("scope", scope)) ??
                              Enumerable.Empty<Claim>();

            userClaims.AddClaims(scopeClaims);

            // The access token is signed before the role claim is added, so it carries no role.
            // GenerateToken therefore logs its role as "Unknown".
            var accessToken = GenerateToken(_tokenKey, userClaims, TimeSpan.FromMinutes(5));

            // Only the refresh token gets the "refresh_token" role, because it is signed after
            // this claim is added to the shared identity.
            userClaims.AddClaim(new Claim(ClaimTypes.Role, "refresh_token"));

            var refreshToken = GenerateToken(_refreshTokenKey, userClaims, TimeSpan.FromDays(90));

            return new Tokens(accessToken, refreshToken);
        }

        public ProductCatalogGroup GetClient(string storeId)
        {
            var parse = Guid.TryParse(storeId, out var id);
            if (!parse)
            {
                throw new ClientNotFoundException();
            }

            using (var session = _sessionFactory.OpenSession())
            {

                // The query is materialized before FirstOrDefault, so the eager collection fetch
                // completes in SQL. RedirectUrls is then loaded and usable after the session is
                // disposed.
                var productCatalogGroup = session.Query<ProductCatalogGroup>()
                    .Where(x => x.Guid == id && !x.Deleted)
                    .FetchMany(pg => pg.RedirectUrls)
                    .ToList()
                    .FirstOrDefault();
                // A missing or soft-deleted client throws the same exception as a malformed
                // storeId, so callers cannot tell the two cases apart.
                if (productCatalogGroup == null)
                {
                    throw new ClientNotFoundException();
                }

                return productCatalogGroup;
            }
        }

        public async Task<ProductCatalogGroup> GetClientAsync(string storeId, CancellationToken token = default)
        {
            var parse = Guid.TryParse(storeId, out var id);
            if (!parse)
            {
                throw new ClientNotFoundException();
            }

            using (var session = _sessionFactory.OpenSession())
            {

                // Async twin of GetClient with the same filter, eager fetch and exceptions. The
                // token cancels only the database query.
                var productCatalogGroup = (await session.Query<ProductCatalogGroup>()
                    .Where(x => x.Guid == id && !x.Deleted)
                    .FetchMany(pg => pg.RedirectUrls)
                    .ToListAsync(token))
                    .FirstOrDefault();

                if (productCatalogGroup == null)
                {
                    throw new ClientNotFoundException();
                }

                return productCatalogGroup;
            }
        }

        public async Task<Tokens> RefreshToken(string refreshToken, string storeId,
            CancellationToken token = default)
        {
            var tokenData = ValidateToken(refreshToken, _refreshTokenKey);

            // Only the first clientId claim is used.
            var clientId = tokenData.Claims
                .FirstOrDefault(c => c.Type == "clientId")?.Value;

            // The comparison ignores case, so an upper-case GUID in storeId still matches the
            // lower-case GUID written by Guid.ToString().
            if (string.IsNullOrWhiteSpace(clientId) ||
                !clientId.Equals(storeId, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new InvalidTokenException(
                    "Refresh token either doesn't have clientId claim or it's invalid");
            }

            //ClientId claim in refresh token is valid, now make sure the store still exists
            await GetClientAsync(storeId, token);

            var claims = new ClaimsIdentity();
            // Claims whose type equals "Role" in any casing are dropped. All other claims,
            // including scopes, are copied into the new tokens.
            var claimsFromRefreshToken = tokenData.Claims.Where(claim =>
                !claim.Type.Equals("Role", StringComparison.CurrentCultureIgnoreCase));
            claims.AddClaims(claimsFromRefreshToken);

            var accessToken = GenerateToken(_tokenKey, claims, TimeSpan.FromMinutes(5));

            claims.AddClaim(new Claim(ClaimTypes.Role, "refresh_token"));
            // Each refresh returns a new ninety-day refresh token, so the refresh window moves
            // forward each time.
            var newRefreshToken = GenerateToken(_refreshTokenKey, claims, TimeSpan.FromDays(90));
            return new Tokens(accessToken, newRefreshToken);
        }

        public JwtSecurityToken ValidateToken(string token, byte[] signingKey,
            bool validateAlgorithmLifeTime = true, CancellationToken cToken = default)
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            // Only the signature and, optionally, the lifetime are checked. Audience and issuer
            // are not checked.
            var validationParameters = new TokenValidationParameters
            {
                ValidateAudience = false,
                ValidateIssuer = false,
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = new SymmetricSecurityKey(signingKey),
                ValidateLifetime = validateAlgorithmLifeTime
            };
            try
            {
                tokenHandler.ValidateToken(token, validationParameters, out var securityToken);

                return securityToken as JwtSecurityToken;
            }
            catch (Exception exception) when (exception.FindException<ArgumentException>() != null ||
                                              exception.FindException<SecurityTokenException>() != null)
            {
                throw new InvalidTokenException("The token could not be validated!", exception);
            }
        }

        private Token GenerateToken(byte[] signingKey, ClaimsIdentity userClaims, TimeSpan validUntil,
            bool refreshToken = false)
        {
            // The role is used only for logging. It comes from the first Role claim, or "Unknown"
            // if there is none.
            var role = refreshToken ? "Refresh Token" : userClaims.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Role)
                ?.Value ?? "Unknown";

            _logger.Information<AuthenticationService>(
                "Generating token for role \'{AUTHENTICATION_ROLE}\'",
                role);

            // Expiry is absolute time from the injected clock. For example,
            // TimeSpan.FromMinutes(5) gives now plus 300 seconds.
            var tokenValidUntil = _systemClock.UtcNow.Add(validUntil);

            var tokenHandler = new JwtSecurityTokenHandler();
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = userClaims,
                Expires = tokenValidUntil.UtcDateTime,
                SigningCredentials = new SigningCredentials(
                    new SymmetricSecurityKey(signingKey), // create symmetric key
                    "http://www.w3.org/2001/04/xmldsig-more#hmac-sha256")
            };
            // The clock is read again here, so expiresIn is slightly below the requested span, for
            // example about 299.99 seconds rather than 300.
            var expiresIn = tokenValidUntil - _systemClock.UtcNow;
            var securityToken = tokenHandler.CreateToken(tokenDescriptor);
            // Returns the compact serialized JWT together with its remaining lifetime in seconds.
            return new Token(
                tokenHandler.WriteToken(securityToken),
                expiresIn.TotalSeconds
            );
        }
    }
}
