/*
 * Reports the host as Umbraco, with the version of the first loaded assembly whose full name
 * contains "umbraco.core" in any letter case. Returns null when no such assembly is loaded.
 */
using System;
using System.Linq;
using ZenvaLix.SystemInformation;

namespace ZenvaLix.Umbraco8.SystemInformation
{
    public class GetHostSystemInfo : IGetHostSystemInfo
    {
        public virtual HostSystemInfo Get()
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(x => x.FullName.ToLower().Contains("umbraco.core"));

            if (assembly == null)
            {
                return null;
            }

            return new HostSystemInfo
            {
                Name = "Umbraco",
                Version = assembly.GetName().Version
            };
        }
    }
}
