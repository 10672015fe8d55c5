using System;
using System.Threading;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines
{
    /// <summary>
    /// Retry the action if an exception is thrown while running the action.
    /// 
    /// Use this class for adding retry logic to actions which are prone to fail randomly.
    /// E.g. A DB connection could fail due to work resources because of heavy traffic.
    /// </summary>
    public class RetryableAction
    {
        readonly Action _action;
        readonly int _numberOfRetries;
        readonly int _millisecondsBetweenRetries;

        public RetryableAction(Action action, int numberOfRetries = 3, int millisecondsBetweenRetries = 100)
        {
            _action = action;
            _numberOfRetries = numberOfRetries;
            _millisecondsBetweenRetries = millisecondsBetweenRetries;
        }

        /// <summary>
        /// A throw from logging or resolving the logger escapes Run uncaught.
        /// </summary>
        public void Run()
        {
            ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>("Running the retryable action.");

            // Total attempts equal _numberOfRetries, so 3 means one run plus two retries; zero or
            // a negative count never invokes the action and logs only the start and the exhausted
            // message.
            for (int currentIterationNumber = 0; currentIterationNumber < _numberOfRetries; currentIterationNumber++)
            {
                try
                {
                    _action.Invoke();
                }
                catch (Exception e)
                {
                    ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>(e, string.Format("Exception thrown by retryable action. Iteration number: {0}", currentIterationNumber + 1));
                    // The pause also follows the final failed attempt, so with defaults a total
                    // failure costs about 300 ms of waiting.
                    Thread.Sleep(_millisecondsBetweenRetries);
                    continue;
                }

                ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>("The retryable action completed without exceptions");
                return;
            }

            // Failure is only logged; the last exception is swallowed and the caller gets no
            // signal.
            ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>("The action was not performed. The number of retries has been exhausted.");
        }
    }
}
