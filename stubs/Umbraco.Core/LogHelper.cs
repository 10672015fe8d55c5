// Stand-in for Umbraco 7's log (Umbraco.Core.Logging.LogHelper; a CMS host, not rebuilt): the host's log entries, named
// by the type that writes them, go to System.Diagnostics.Trace as the host's other log does.
using System;
using System.Diagnostics;
using System.Linq;

namespace Umbraco.Core.Logging
{
    public static partial class LogHelper
    {
        public static void Debug<T>(string message, params Func<object>[] formatItems)
        {
            Write<T>("DEBUG", Format(message, formatItems));
        }

        public static void Info<T>(string message, params Func<object>[] formatItems)
        {
            Write<T>("INFO", Format(message, formatItems));
        }

        public static void Error<T>(string message, Exception exception)
        {
            Write<T>("ERROR", message + Environment.NewLine + exception);
        }

        /// <summary>The message with each format item replaced by the value its delegate gives.</summary>
        private static string Format(string message, Func<object>[] formatItems)
        {
            return formatItems.Length == 0 ? message : string.Format(message, formatItems.Select(x => x()).ToArray());
        }

        private static void Write<T>(string level, string message)
        {
            Trace.WriteLine(string.Format("{0} {1}: {2}", level, typeof(T).FullName, message), "umbraco");
        }
    }
}
