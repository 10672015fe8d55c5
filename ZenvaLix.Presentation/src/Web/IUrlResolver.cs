/*
 * Contract for turning a local URL string into a resolved URL string.
 */
namespace ZenvaLix.Presentation.Web
{
    public interface IUrlResolver
    {
		string ResolveUrl(string localUrl);
    }
}
