/*
 * Identifies the computer to the license provider as the machine name, a hyphen and the hosted
 * site name, for example "WEB01-Shop".
 */
using Infralution.Licensing;
using System;
using System.Web.Hosting;

namespace ZenvaLix.Licensing
{
    internal sealed class ZenvaLixAuthenticatedLicenseProvider : AuthenticatedLicenseProvider
    {
        public override string GetComputerID()
        {
            return Environment.MachineName + "-" + HostingEnvironment.SiteName;
        }
    }
}
