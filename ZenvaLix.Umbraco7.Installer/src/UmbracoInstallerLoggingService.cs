/*
 * Adapts installer logging to Umbraco's LogHelper. The Error overloads log the given message, then
 * one entry per exception in the InnerException chain. The template overloads turn named
 * placeholders such as {ElapsedMilliseconds} into positional ones like {0} through Tokenize before
 * formatting.
 */
using System;
using System.Linq;
using System.Text;
using Umbraco.Core.Logging;
using ZenvaLix.Installer;
using ZenvaLix.Installer.Extensions;

namespace ZenvaLix.Umbraco7.Installer
{
    public class UmbracoInstallerLoggingService : IInstallerLoggingService
    {
        /// <summary>
        /// Logs each exception's formatted text down the inner chain, but attaches the outermost
        /// exception to every entry; an exception with one inner exception yields two entries.
        /// </summary>
        public virtual void Error<T>(Exception exception)
        {
            for (Exception ex = exception; ex != null; ex = ex.InnerException)
            {
                LogHelper.Error(typeof(T), ex.FormatForLogging(), exception);
            }
        }

        public virtual void Error<T>(Exception exception, string message)
        {
            LogHelper.Error(typeof(T), message, exception);
            Error<T>(exception);
        }

        public void Error<T>(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            string parsedTemplate;
            TryParse(messageTemplate, propertyValues, out parsedTemplate);
            Error<T>(exception, parsedTemplate);
        }

        public virtual void Information<T>(string message)
        {
            LogHelper.Info(typeof(T), message);
        }

        /// <summary>
        /// Each value is wrapped in a delegate returning it, the argument form passed to
        /// LogHelper.Info alongside the tokenized template.
        /// </summary>
        public void Information<T>(string messageTemplate, params object[] propertyValues)
        {
            var parameters =
                propertyValues.Select<object, Func<object>>(p => () => p).
                    ToArray();

            LogHelper.Info<T>(Tokenize(messageTemplate), parameters);
        }

        /// <summary>
        /// Blank or whitespace templates are returned unchanged with false. Otherwise values fill
        /// {0}, {1}… by position, and string.Format throws if there are fewer values than
        /// placeholders. The caller ignores the return value.
        /// </summary>
        static bool TryParse(string messageTemplate, object[] propertyValues, out string parsedTemplate)
        {
            parsedTemplate = messageTemplate;
            if (string.IsNullOrWhiteSpace(messageTemplate))
            {
                return false;
            }

            var tokenizedMessageTemplate = Tokenize(messageTemplate);
            parsedTemplate = string.Format(tokenizedMessageTemplate, propertyValues);
            return true;
        }

        /// <summary>
        /// Trace: "took: {ElapsedMilliseconds} ms." becomes "took: {0} ms.", because '{' jumps to
        /// its '}', which is then skipped. Repeated names get separate numbers, so "{A} {A}"
        /// becomes "{0} {1}". An unmatched '{' becomes the escaped "{{", and a stray '}' is
        /// dropped. The do loop reads index 0 before testing the length, so an empty template
        /// throws IndexOutOfRangeException.
        /// </summary>
        static string Tokenize(string messageTemplate)
        {
            var i = 0;
            var counter = 0;
            var result = new StringBuilder();
            do
            {
                var symbol = messageTemplate[i];
                switch (symbol)
                {
                    case '{':
                        var closing = messageTemplate.IndexOf('}', i);
                        if (closing < 0)
                        {
                            result.Append("{{");
                            i++;
                            break;
                        }
                        result.Append($"{{{counter}}}");
                        counter++;
                        i = closing;
                        break;
                    case '}':
                        i++;
                        break;
                    default:
                        result.Append(symbol);
                        i++;
                        break;
                }
            } while (i < messageTemplate.Length);

            return result.ToString();
        }
    }
}
