// Stand-in for Umbraco 7's log (Umbraco.Core.Logging.LogHelper; a CMS host, not rebuilt): the entries named by a type
// given as an argument, and warnings, as the installer writes them; to System.Diagnostics.Trace like the rest of the log.
using System;
using System.Diagnostics;

namespace Umbraco.Core.Logging
{
    public static partial class LogHelper
    {
        public static void Info(Type type, string message)
        {
            Trace.WriteLine(string.Format("INFO {0}: {1}", type.FullName, message), "umbraco");
        }

        public static void Error(Type type, string message, Exception exception)
        {
            Trace.WriteLine(string.Format("ERROR {0}: {1}{2}{3}", type.FullName, message, Environment.NewLine, exception), "umbraco");
        }

        public static void Warn<T>(string message)
        {
            Trace.WriteLine(string.Format("WARN {0}: {1}", typeof(T).FullName, message), "umbraco");
        }
    }
}
