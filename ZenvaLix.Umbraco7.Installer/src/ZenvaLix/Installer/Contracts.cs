using System;

namespace ZenvaLix.Installer
{
    /// <summary>One step of an installation or upgrade, run in the order the installer lists it.</summary>
    public interface IInstallationStep
    {
        void Execute();
    }

    /// <summary>The host's log as the installer writes to it; the type argument names the class that logs.</summary>
    public interface IInstallerLoggingService
    {
        void Error<T>(Exception exception);

        void Error<T>(Exception exception, string message);

        void Error<T>(Exception exception, string messageTemplate, params object[] propertyValues);

        void Information<T>(string message);

        void Information<T>(string messageTemplate, params object[] propertyValues);
    }

    /// <summary>The back-office user of the current request, as the host knows it.</summary>
    public interface IInstallerAuthenticationService
    {
        /// <summary>The user's id, or null when no back-office user is signed in.</summary>
        string LoggedInUserId();
    }

    /// <summary>Whether the host's own database is set up, so that ZenvaLix can be installed into it.</summary>
    public interface IDatabaseAvailabilityService
    {
        bool IsAvailable();
    }
}
