/*
 * Reports the database as available whenever the umbracoConfigurationStatus app setting is
 * non-empty; the database itself is never contacted.
 */
using System.Web.Configuration;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer
{
    public class UmbracoDatabaseAvailabilityService : IDatabaseAvailabilityService
    {
        public bool IsAvailable()
        {
            return !string.IsNullOrEmpty(WebConfigurationManager.AppSettings["umbracoConfigurationStatus"]);
        }
    }
}
