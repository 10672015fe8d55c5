/*
 * Writes installer messages to the Umbraco log with user id -1. Exceptions become Error entries; a
 * custom message is logged as Error when it comes with an exception and as System on its own.
 */
using System;
using umbraco.BusinessLogic;


namespace ZenvaLix.Installer
{
    public class UmbracoInstallerLoggingService : IInstallerLoggingService
    {
        public virtual void Log<T>(Exception exception)
        {
            var currentException = exception;

            // Walks the InnerException chain, writing one entry per level with its message, target
            // site and stack trace, so a wrapped failure produces several entries.
            while (currentException != null)
            {
                umbraco.BusinessLogic.Log.Add(LogTypes.Error, -1, currentException.Message + "\n" + currentException.TargetSite + "\n" + currentException.StackTrace);
                currentException = currentException.InnerException;
            }
        }

        public virtual void Log<T>(Exception exception, string customMessage)
        {
            umbraco.BusinessLogic.Log.Add(LogTypes.Error, -1, customMessage);
            Log<T>(exception);
        }

        public virtual void Log<T>(string customMessage)
        {
            umbraco.BusinessLogic.Log.Add(LogTypes.System, -1, customMessage);
        }
    }
}
