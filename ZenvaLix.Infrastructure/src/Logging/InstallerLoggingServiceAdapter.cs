/*
 * Exposes an ILoggingService through the installer's IInstallerLoggingService interface. Each Log
 * overload passes its arguments unchanged to the same overload of the wrapped service.
 */
using ZenvaLix.Installer;

namespace ZenvaLix.Infrastructure.Logging
{
    public class InstallerLoggingServiceAdapter : IInstallerLoggingService
    {
        private readonly ILoggingService _loggingService;

        public InstallerLoggingServiceAdapter(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public void Log<T>(string customMessage)
        {
            _loggingService.Log<T>(customMessage);
        }

        public void Log<T>(System.Exception exception)
        {
            _loggingService.Log<T>(exception);
        }

        public void Log<T>(System.Exception exception, string customMessage)
        {
            _loggingService.Log<T>(exception, customMessage);
        }
    }
}
