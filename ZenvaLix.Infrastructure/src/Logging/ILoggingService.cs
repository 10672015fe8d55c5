/*
 * Contract for logging messages and exceptions, each tagged with a type argument.
 */
using System;

namespace ZenvaLix.Infrastructure.Logging
{
    public interface ILoggingService
    {
        void Log<T>(string customMessage);
        void Log<T>(Exception exception);
        void Log<T>(Exception exception, string customMessage);
    }
}
