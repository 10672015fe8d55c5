/*
 * Writes messages and exceptions to the Umbraco log: plain messages become System entries,
 * exceptions become Error entries, one for each exception in the InnerException chain.
 */
using System;
using umbraco.BusinessLogic;

namespace ZenvaLix.Infrastructure.Logging
{
    public class LoggingService : ILoggingService
    {
        /// <summary>
        /// T has no effect on the output; each generic overload forwards to its non-generic
        /// counterpart.
        /// </summary>
        public virtual void Log<T>(string customMessage)
        {
            Log(customMessage);
        }

        public virtual void Log<T>(Exception exception)
        {
            Log(exception);
        }

        public virtual void Log<T>(Exception exception, string customMessage)
        {
            Log(exception, customMessage);
        }

        public virtual void Log(Exception exception)
        {
            // Walks outermost first, so a wrapped exception writes one entry per level; a null
            // exception writes nothing.
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                umbraco.BusinessLogic.Log.Add(LogTypes.Error, -1, current.Message + "\n" + current.TargetSite + "\n" +
                                         current.StackTrace);
            }
        }

        public virtual void Log(string customMessage)
        {
            umbraco.BusinessLogic.Log.Add(LogTypes.System, -1, customMessage);
        }

        public virtual void Log(System.Exception exception, string customMessage)
        {
            // The custom message gets its own Error entry, logged before the exception entries.
            umbraco.BusinessLogic.Log.Add(LogTypes.Error, -1, customMessage);
            Log(exception);
        }
    }
}
