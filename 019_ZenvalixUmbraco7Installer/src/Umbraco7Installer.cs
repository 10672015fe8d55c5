using System.Collections.Generic;
using Zenvalix.Installer;

namespace Zenvalix.Umbraco7.Installer
{
    /// <summary>
    /// Takes the steps and logger and runs them through the base Zenvalix installer, adding no
    /// behaviour of its own.
    /// </summary>
    public class Umbraco7Installer : Zenvalix.Installer.Installer
    {
        public Umbraco7Installer(IList<IInstallationStep> umbraco7InstallationSteps, IInstallerLoggingService loggingService) : base(umbraco7InstallationSteps, loggingService)
        {
        }
    }
}
