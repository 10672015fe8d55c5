/*
 * Maps a path to a virtual path under whichever host folder exists, checking the Umbraco root
 * before the Sitecore one and throwing when neither is present.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using ZenvaLix.Infrastructure.Apps;

namespace ZenvaLix.Infrastructure.Apps.Impl
{
	public class AppPathService : IAppPathService
	{
		public string GetAppPath(string path)
		{
            // A path already starting with "/apps" (any case) is appended without another Apps
            // segment, so "/Apps/x" becomes "~/umbraco/zenvalix//Apps/x". A null path throws here.
            if (path.ToLower().StartsWith("/apps"))
            {
                // Umbraco is checked first, so a site holding both folders always gets the Umbraco
                // path.
                if (HostingEnvironment.VirtualPathProvider.DirectoryExists("~/umbraco/"))
                { 
                    return "~/umbraco/zenvalix/" + path;
                }

                if (HostingEnvironment.VirtualPathProvider.DirectoryExists("~/sitecore/"))
                {
                    return "~/sitecore modules/Shell/zenvaLix/" + path;
                }
            }

            if (HostingEnvironment.VirtualPathProvider.DirectoryExists("~/umbraco/"))
            { 
                // The path is appended as is, so "/x" gives "~/umbraco/zenvalix/Apps/x", while "x"
                // would give ".../Appsx".
                return "~/umbraco/zenvalix/Apps" + path;
            }

            if (HostingEnvironment.VirtualPathProvider.DirectoryExists("~/sitecore/"))
            {
                return "~/sitecore modules/Shell/zenvaLix/Apps" + path;
            }

			// Reached for any path when neither root directory exists.
			throw new Exception("Could not find the zenvaLix Apps folder.");
		}
	}
}
