/*
 * Runs an action up to a set number of times, logs each failure, pauses between tries and stops at
 * the first success. The logging service is resolved from the ObjectFactory singleton on every log
 * call, so the container must be buildable when Run is called.
 */
using System;
using System.Threading;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Infrastructure.Threading
{
    public class RetryableAction
    {
        private readonly Action _action;
        private readonly int _numberOfTries;
        private readonly int _millisecondsBetweenRetries;

        public RetryableAction(Action action, int numberOfTries = 3, int millisecondsBetweenRetries = 100)
        {
            _action = action;
            _numberOfTries = numberOfTries;
            _millisecondsBetweenRetries = millisecondsBetweenRetries;
        }

        public void Run()
        {
            ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>("Starting retryable action.");
            // With the defaults of 3 tries and 100 ms, failures on tries 1 and 2 and success on
            // try 3 wait 200 ms in total. Zero or negative tries run nothing.
            for (var i = 0; i < _numberOfTries; i++)
            {
                try
                {
                    _action.Invoke();
                    ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>(String.Format("Retryable action finished on iteration number {0}", i + 1));
                    return;
                }
                catch (Exception ex)
                {
                    ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>(ex, String.Format("Exception thrown by retryable action. Iteration number: {0}", i + 1));
                    // The pause also follows the last failed try, so an exhausted run waits the
                    // number of tries times the delay before it gives up.
                    Thread.Sleep(_millisecondsBetweenRetries);
                }
            }

            // Reaching this line means every try threw; exceptions are only logged and are never
            // rethrown to the caller.
            ObjectFactory.Instance.Resolve<ILoggingService>().Log<RetryableAction>("The action was not performed. The maximum number of retries reached.");
        }
    }
}
