using System;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco.Logging
{
    /// <summary>
    /// Writes what the trees log to the host's log: an error entry for each exception of the chain, outermost first.
    /// </summary>
    public class LoggingService
    {
        public void Log<T>(Exception exception)
        {
            for (var current = exception; current != null; current = current.InnerException)
            {
                umbraco.BusinessLogic.Log.Add(LogTypes.Error, -1, typeof(T).FullName + ": " + current.Message + "\n" + current.StackTrace);
            }
        }
    }
}
