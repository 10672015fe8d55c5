extern alias infrastructure;
using infrastructure::ZenvaLix.Infrastructure.Configuration;

namespace ZenvaLix.Installer
{
    /// <summary>
    /// The connection string locator of an installation, which runs before the site's container is there: the
    /// core's lookup, always in its "(auto)" mode (the "zenvaLix" connection string, else the host's).
    /// </summary>
    public abstract class InstallationConnectionStringLocator : ConnectionStringLocator
    {
        protected InstallationConnectionStringLocator()
        {
            ConnectionString = "(auto)";
        }
    }
}
