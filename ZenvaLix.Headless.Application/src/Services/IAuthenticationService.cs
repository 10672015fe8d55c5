/*
 * Authentication operations. It encrypts and decrypts authorization codes bound to a store,
 * redirect URL and scopes, issues and refreshes Tokens, and loads the client as a
 * ProductCatalogGroup synchronously or asynchronously. It also validates a JWT against a supplied
 * signing key.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IAuthenticationService
    {
        Task<AuthorizationCodeContainer> DecryptAuthorizationCode(string code, CancellationToken token = default);

        Task<string> GenerateAuthorizationCode(int legacyStoreId, string storeId, string redirectUrl, string[] scopes, CancellationToken token = default);

        /// <summary>
        /// Because scopes is a params array placed after the optional token, callers must pass a
        /// CancellationToken positionally, or use named arguments, before listing scopes.
        /// </summary>
        Task<Tokens> GenerateTokens(string storeId, CancellationToken token = default, params string[] scopes);

        ProductCatalogGroup GetClient(string storeId);

        Task<ProductCatalogGroup> GetClientAsync(string storeId, CancellationToken token = default);

        Task<Tokens> RefreshToken(string token, string storeId, CancellationToken cToken = default);

        JwtSecurityToken ValidateToken(string token, byte[] signingKey, bool validateAlgorithmLifeTime = true, CancellationToken cToken = default);
    }
}
