/*
 * Reports the host as Umbraco, with the version of the first loaded assembly whose lower-cased
 * full name contains "umbraco.core", or returns null when no such assembly is loaded.
 */
using System;
using System.Linq;
using ZenvaLix;
using ZenvaLix.SystemInformation;

namespace ZenvaLix.Umbraco7.SystemInformation
{
    public class GetHostSystemInfo : IGetHostSystemInfo
    {
        public HostSystemInfo Get()
        {
            var umbracoAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.ToLower().Contains("umbraco.core"));

            if (umbracoAssembly == null)
                return null;

            return new HostSystemInfo { Name = "Umbraco", Version = umbracoAssembly.GetName().Version };
        }
    }
}
