using System.Collections.Generic;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer
{
    /// <summary>
    /// Takes the steps and logger and runs them through the base Zenvalix installer, adding no
    /// behaviour of its own.
    /// </summary>
    public class Umbraco7Installer : ZenvaLix.Installer.Installer
    {
        public Umbraco7Installer(IList<IInstallationStep> umbraco7InstallationSteps, IInstallerLoggingService loggingService) : base(umbraco7InstallationSteps, loggingService)
        {
        }
    }
}
