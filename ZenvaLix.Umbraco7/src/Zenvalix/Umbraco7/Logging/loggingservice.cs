/*
 * Implements the platform logging interface on top of Umbraco's LogHelper. The Log overloads
 * forward to Information or Error. The error path first logs any messages from
 * GetTypeLoadExceptionMessages, then logs one entry for each exception in the inner-exception
 * chain.
 */
using System;
using System.Linq;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Infrastructure.Logging.Capturing;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Logging
{
    public class LoggingService : ILoggingService
    {
        public void Debug<T>(string messageTemplate, params object[] propertyValues)
        {
            // Each value is wrapped in a Func<object> because LogHelper takes its format items as
            // delegates.
            var formatItems = propertyValues.Select(value => (Func<object>)(() => value)).ToArray();
            LogHelper.Debug<T>(messageTemplate, formatItems);
        }

        public void Information<T>(string message)
        {
            LogHelper.Info<T>(message);
        }

        public void Information<T>(string messageTemplate, params object[] propertyValues)
        {
            var formatItems = propertyValues.Select(value => (Func<object>)(() => value)).ToArray();
            LogHelper.Info<T>(messageTemplate, formatItems);
        }

        public virtual void Error<T>(Exception exception)
        {
            foreach (var message in this.GetTypeLoadExceptionMessages(exception))
            {
                LogHelper.Error<T>(message, exception);
            }

            // Walks the inner-exception chain so every nested message is logged, outermost first.
            for (var current = exception; current != null; current = current.InnerException)
            {
                LogHelper.Error<T>(current.Message, current);
            }
        }

        public virtual void Error<T>(Exception exception, string message)
        {
            // The custom message is logged once before the chain walk, so the outer exception is
            // written twice.
            LogHelper.Error<T>(message, exception);
            Error<T>(exception);
        }

        public void Error<T>(Exception exception, string messageTemplate, params object[] propertyValues)
        {
            string message;
            // The return value of TryParse is not checked, and message is passed on exactly as
            // TryParse leaves it.
            MessageTemplateParser.TryParse(messageTemplate, propertyValues, out message);
            Error<T>(exception, message);
        }

        public virtual void Debug<T>(string message)
        {
            LogHelper.Debug<T>(message);
        }

        public void Log<T>(string customMessage)
        {
            Information<T>(customMessage);
        }

        public void Log<T>(Exception exception)
        {
            Error<T>(exception);
        }

        public void Log<T>(Exception exception, string customMessage)
        {
            Error<T>(exception, customMessage);
        }
    }
}
