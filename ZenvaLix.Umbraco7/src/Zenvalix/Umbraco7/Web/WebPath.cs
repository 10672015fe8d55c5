/*
 * Turns local URLs into absolute paths under the Zenvalix folder inside the configured Umbraco
 * path.
 */
namespace ZenvaLix.Umbraco7.Web
{
    using System.Configuration;
    using System.Web;
    using ZenvaLix.Presentation.Web;

    public class WebPath : IUrlResolver
    {
        public string ResolveUrl(string localUrl)
        {
            var appPath = string.Format("{0}/Zenvalix", ConfigurationManager.AppSettings["umbracoPath"]);
            appPath = VirtualPathUtility.ToAbsolute(appPath);

            // A URL that already has the prefix comes back unchanged, so resolving twice is
            // harmless. Example: with umbracoPath ~/umbraco in a root application, /css/a.css
            // becomes /umbraco/Zenvalix/css/a.css. No slash is inserted, so localUrl needs its own
            // leading one.
            if (localUrl.StartsWith(appPath))
            {
                return localUrl;
            }

            return string.Format("{0}{1}", appPath, localUrl);
        }
    }
}
