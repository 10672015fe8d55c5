/*
 * Authenticates one request, returning an identity, or null when nothing in it is accepted.
 */
using System.Net.Http;
using System.Security.Claims;

namespace ZenvaLix.Headless.Authentication.Authorization.Providers
{
    public interface IAuthorizationProvider
    {
        ClaimsIdentity Authenticate(HttpRequestMessage context);
    }
}
