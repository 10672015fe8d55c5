extern alias infrastructure;
using infrastructure::ZenvaLix.Infrastructure;
using infrastructure::ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Installer
{
    /// <summary>Builds the site's container from its Windsor configuration, so that the installed components are there.</summary>
    public class ObjectFactoryInitializer
    {
        public void InitializeObjectFactory()
        {
            ObjectFactory.Instance.Resolve<ILoggingService>();
        }
    }
}
