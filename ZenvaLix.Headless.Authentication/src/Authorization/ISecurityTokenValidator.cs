/*
 * Callers check CanReadToken first, then call Validate; they treat a null token as failure.
 */
using System.Security.Claims;

namespace ZenvaLix.Headless.Authentication.Authorization
{
    public interface ISecurityTokenValidator
    {
        bool CanReadToken(string securityToken);
        SecurityToken Validate(string token, out Claim[] claims);
    }
}
