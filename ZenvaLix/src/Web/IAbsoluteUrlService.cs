/*
 * Turns a relative URL string into an absolute one through GetAbsoluteUrl.
 */
namespace ZenvaLix.Web
{
    public interface IAbsoluteUrlService
    {
        string GetAbsoluteUrl(string relativeUrl);
    }
}
