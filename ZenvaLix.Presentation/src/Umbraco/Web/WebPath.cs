using System.Configuration;
using System.Web;

namespace ZenvaLix.Umbraco.Web
{
    /// <summary>
    /// The address of a page of the console, which lies in the zenvalix folder of the host's back office (umbracoPath):
    /// "/catalog/editcategory.aspx" gives "/umbraco/zenvalix/catalog/editcategory.aspx" (the Umbraco 4/6 trees' links:
    /// ZenvaLix.Umbraco's and the BelvoTra reporting's).
    /// </summary>
    public class WebPath
    {
        public string ResolveUrl(string localUrl)
        {
            return VirtualPathUtility.ToAbsolute(ConfigurationManager.AppSettings["umbracoPath"] + "/zenvalix") + localUrl;
        }
    }
}
