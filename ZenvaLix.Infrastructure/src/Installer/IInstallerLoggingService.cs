using System;

namespace ZenvaLix.Installer
{
    /// <summary>
    /// Logging used by the installers; the type argument names the class that logs.
    /// </summary>
    public interface IInstallerLoggingService
    {
        void Log<T>(string customMessage);

        void Log<T>(Exception exception);

        void Log<T>(Exception exception, string customMessage);
    }
}
