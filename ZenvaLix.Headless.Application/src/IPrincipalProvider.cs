/*
 * Exposes a ClaimsPrincipal through a single read-only Current property.
 */
using System.Security.Claims;

namespace ZenvaLix.Headless.Application
{
    public interface IPrincipalProvider
    {
        ClaimsPrincipal Current { get; }
    }
}
