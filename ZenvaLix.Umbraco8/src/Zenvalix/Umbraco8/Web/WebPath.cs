using System;
using System.Configuration;
using System.Web;

namespace ZenvaLix.Umbraco8.Web
{
    public class WebPath : Presentation.Web.IUrlResolver
    {
        /// <summary>
        /// Prefixes a shop-relative URL with the absolute shop path, e.g. "~/umbraco" plus
        /// "/zenvalix" plus "css/x.css", unless it already starts with it.
        /// </summary>
        public virtual string ResolveUrl(string localUrl)
        {
            string applicationPath = ZenvaLixApplicationPath;
            applicationPath = VirtualPathUtility.ToAbsolute(applicationPath);

            if (localUrl.StartsWith(applicationPath))
            {
                return localUrl;
            }
            
            return string.Format("{0}{1}", applicationPath, localUrl);
        }

        private static string ZenvaLixApplicationPath
        {
            get
            {
                string corePath = ConfigurationManager
                    .AppSettings["Umbraco.Core.Path"];
                // Shop files live in a "zenvalix" folder below the path in the "Umbraco.Core.Path"
                // app setting.
                return string.Format("{0}/zenvalix", corePath);
            }
        }
    }
}
