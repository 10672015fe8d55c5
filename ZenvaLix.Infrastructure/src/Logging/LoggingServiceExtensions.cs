/*
 * Renders a message template by filling its holes with the arguments in order, then hands the text
 * to ILoggingService.Log<T>; Error also passes the exception, while Debug and Information write
 * the same plain log entry. MessageTemplateParser uses Render too.
 */
namespace ZenvaLix.Infrastructure.Logging
{
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Leveled logging over ILoggingService. Messages are templates whose named holes, such as
    /// "{basketId}", take the arguments in order.
    /// </summary>
    public static class LoggingServiceExtensions
    {
        /// <summary>
        /// A hole is braces around at least one non-brace character, so "{}" is left as written.
        /// </summary>
        private static readonly Regex Hole = new Regex(@"\{[^{}]+\}");

        public static void Error<T>(this ILoggingService loggingService, Exception exception, string messageTemplate, params object[] args)
        {
            loggingService.Log<T>(exception, Render(messageTemplate, args));
        }

        public static void Information<T>(this ILoggingService loggingService, string messageTemplate, params object[] args)
        {
            loggingService.Log<T>(Render(messageTemplate, args));
        }

        public static void Debug<T>(this ILoggingService loggingService, string messageTemplate, params object[] args)
        {
            loggingService.Log<T>(Render(messageTemplate, args));
        }

        internal static string Render(string messageTemplate, object[] args)
        {
            // A null template comes back null; with no arguments, holes stay as written.
            if (messageTemplate == null || args == null || args.Length == 0)
            {
                return messageTemplate;
            }

            var index = 0;
            // Holes are filled by position, not by name: "{a} {b} {a}" with arguments 1, 2 gives
            // "1 2 {a}".
            return Hole.Replace(messageTemplate, hole => index < args.Length ? Convert.ToString(args[index++]) : hole.Value);
        }
    }
}
