/*
 * Synchronous CorsPolicy source. CorsAttribute's resolved factory returns this interface, not the
 * Web API one of the same name.
 */
using System.Web.Cors;

namespace ZenvaLix.Headless.Application
{
    public interface ICorsPolicyProvider
    {
        CorsPolicy GetCorsPolicy();
    }
}
