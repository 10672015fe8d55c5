/*
 * Returns the application's virtual folder by checking, in a fixed order, which known root folder
 * exists in the site. The first hit wins, so when several roots exist the earliest check decides.
 * An exception is thrown when none of the probed roots exists.
 */
using System.Web.Hosting;

namespace ZenvaLix.Infrastructure.Runtime
{
    public class zenvaLixPathService : IPathService
    {
        public string GetPath()
        {
            if(HostingEnvironment.VirtualPathProvider.DirectoryExists("~/umbraco/"))
                return "~/umbraco/zenvalix/";

            if (HostingEnvironment.VirtualPathProvider.DirectoryExists("~/sitecore/"))
            return "~/sitecore modules/Shell/zenvaLix/";

            if (HostingEnvironment.VirtualPathProvider.DirectoryExists("~/CMSModules/"))
                return "~/CMSModules/zenvaLix/";

            // This root maps to ~/zenvaLix/ at the site root rather than to a folder beneath it.
            if (HostingEnvironment.VirtualPathProvider.DirectoryExists("~/Sitefinity/"))
                return "~/zenvaLix/";

            throw new System.Exception($"Could not determine the CMS.");
        }
    }
}
