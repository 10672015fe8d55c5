/*
 * Reports the host as Umbraco, with the version of the loaded Umbraco core assembly, or returns
 * null when no such assembly is loaded.
 */
using System.Linq;

namespace ZenvaLix.Umbraco7.SystemInformation
{
    using System;
    using ZenvaLix;
    using ZenvaLix.SystemInformation;

    public class GetHostSystemInfo : IGetHostSystemInfo
    {
        public HostSystemInfo Get()
        {
            // Matches a case-insensitive substring of the full name; if several assemblies match,
            // the first one in load order wins.
            var umbracoCoreAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.ToLower().Contains("umbraco.core"));

            if (umbracoCoreAssembly == null)
            {
                return null;
            }

            return new HostSystemInfo
            {
                Name = "Umbraco",
                Version = umbracoCoreAssembly.GetName().Version
            };
        }
    }
}
