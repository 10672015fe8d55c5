using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZenvaLix.Infrastructure.Logging
{
    public static class LoggingExtensions
    {
        /// <summary>
        /// Walks the exception and its InnerException chain and gathers the loader messages of
        /// every ReflectionTypeLoadException found. For example, a wrapper exception around one
        /// with two non-empty loader exceptions yields two messages; anything else yields an empty
        /// list.
        /// </summary>
        public static IEnumerable<string> GetTypeLoadExceptionMessages(this ILoggingService loggingService, Exception exception)
        {
            var messages = new List<string>();
            
            for(;exception != null; exception = exception.InnerException)
            {
                var typeLoadException = exception as ReflectionTypeLoadException;
                if (typeLoadException?.LoaderExceptions == null) continue;
                
                foreach (var load in typeLoadException.LoaderExceptions)
                {
                    // LoaderExceptions can contain null entries, so these and empty messages are
                    // skipped.
                    if(load != null && !string.IsNullOrEmpty(load.Message))
                    {
                        messages.Add(load.Message);
                    }
                }
            }

            return messages;
        }
    }
}
