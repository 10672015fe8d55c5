/*
 * Runs a RetryableAction on a task that is started and not kept, so callers can neither wait on it
 * nor see when it ends.
 */
using System;
using System.Threading.Tasks;

namespace ZenvaLix.Infrastructure.Threading
{
    public class RetryableTask
    {
        private readonly RetryableAction _retryableAction;

        public RetryableTask(Action action, int maxNumberOfTries = 3, int gracePeriodBetweenTriesInMilliseconds = 100) {
           _retryableAction = new RetryableAction(action, maxNumberOfTries, gracePeriodBetweenTriesInMilliseconds);
        }

        public void Start()
        {
            var task = new Task(() => _retryableAction.Run());
            task.Start();
        }
    }
}
