/*
 * Times a piece of work and logs one summary of it. Measure starts a stopwatch, passes a
 * TimedLogger to the function, and stops the watch whether the function returns or throws.
 * Disposing the logger then writes every logged line, plus a short call-stack summary, as one
 * entry.
 */
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Logging;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZenvaLix.Extensions
{
    public static class LoggingServiceExtensions
    {
        public static TReturn Measure<TReturn>(this ILoggingService log, Func<TimedLogger, TReturn> func)
        {
            var watch = new Stopwatch();
            using (var logger = new TimedLogger(watch, log))
            {
                try
                {
                    watch.Start();
                    return func.Invoke(logger);
                }
                finally
                {
                    watch.Stop();
                }
            }
        }

        public class TimedLogger : IDisposable
        {
            readonly Stopwatch _watch;
            readonly ILoggingService _log;
            private readonly StringBuilder _sb = new StringBuilder();

            public TimedLogger(Stopwatch watch, ILoggingService log)
            {
                _watch = watch;
                _log = log;
            }

            public void Log(string message)
            {
                // For example, Log("query") at 42 ms adds the tab-indented line "query [42 msec]".
                _sb.AppendLine($"\t{message} [{_watch.ElapsedMilliseconds} msec]");
            }
        
            string SummarizeStacktrace()
            {
                var trace = new StackTrace(false);
                var s = " ⇐ ";
                // Skips the first three frames, drops methods with no declaring type and those in
                // System or Microsoft namespaces, and keeps up to ten. They are joined with " ⇐ "
                // from the innermost frame outward, for example "Repo.Find ⇐ Controller.Index".
                return string.Join(s, trace.GetFrames()?
                    .Skip(3)
                    .Select(f=>f.GetMethod())
                    .Where(m => m.DeclaringType != null)
                    .Compact()
                    .Where(m => !m.DeclaringType.Namespace.StartsWith("Microsoft") && !m.DeclaringType.Namespace.StartsWith("System"))
                    .Take(10)
                    .Select(m => m.DeclaringType.Name + "." + m.Name) ?? new string[0]);
            }

            public void Dispose()
            {
                _sb.AppendLine(SummarizeStacktrace());
                _log.Log<TimedLogger>(_sb.ToString());
            }
        }
    }
}
