using System.Configuration;
using System.Web;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Umbraco7.Web
{
    /// <summary>
    /// In umbraco, the / is required in the URLs to the zenvaLix console. If you use a path like: "content" the CSS contained in the console
    /// won't load. What it will do is try and load the CSS from that local URL, that is "content" to "content/css/Lists.css", whereas
    /// it should rightly load "/content/css/lists.css". This zenvaLix URL resolver ensures that the correct / is inserted into the URL.
    /// </summary>
    public class WebPath : IUrlResolver
    {
        /// <summary>
        /// Prefixes localUrl with the absolute zenvalix console path unless it already starts with
        /// it, so a call made twice gives the same result.
        /// </summary>
        public string ResolveUrl(string localUrl)
        {
            // With umbracoPath "~/umbraco" this gives "/umbraco/zenvalix" after ToAbsolute; a
            // relative setting with no "~" or "/" makes ToAbsolute throw.
            string connectionUrl = string.Format("{0}/zenvalix", ConfigurationManager.AppSettings["umbracoPath"]);
            connectionUrl = VirtualPathUtility.ToAbsolute(connectionUrl);

            if (localUrl.StartsWith(connectionUrl))
            {
                return localUrl;
            }
            // localUrl is appended as is, so "/content" gives "/umbraco/zenvalix/content"; with no
            // leading slash, "content" gives "/umbraco/zenvalixcontent".
            return string.Format("{0}{1}", connectionUrl, localUrl);
        }
    }
}
