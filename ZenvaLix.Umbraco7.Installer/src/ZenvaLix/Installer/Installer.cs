using System;
using System.Collections.Generic;

namespace ZenvaLix.Installer
{
    /// <summary>
    /// Runs the installation steps in their order and logs each one's outcome; a step that fails is logged and the
    /// steps after it still run.
    /// </summary>
    public class Installer
    {
        private readonly IList<IInstallationStep> _installationSteps;
        private readonly IInstallerLoggingService _loggingService;

        public Installer(IList<IInstallationStep> installationSteps, IInstallerLoggingService loggingService)
        {
            _installationSteps = installationSteps;
            _loggingService = loggingService;
        }

        public void Execute()
        {
            foreach (var step in _installationSteps)
            {
                try
                {
                    step.Execute();
                    _loggingService.Information<Installer>("Installation step {Step} done.", step.GetType().Name);
                }
                catch (Exception exception)
                {
                    _loggingService.Error<Installer>(exception, "Installation step {Step} failed.", step.GetType().Name);
                }
            }
        }
    }
}
