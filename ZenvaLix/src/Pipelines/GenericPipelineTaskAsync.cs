/*
 * Runs a task looked up by name through a RetryableTask; each try resolves the task from
 * ObjectFactory and executes it on the subject.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Threading;

namespace ZenvaLix.Pipelines
{
    public class GenericPipelineTaskAsync<T> : IPipelineTask<T>
    {
        private readonly string _pipelineTaskNameName;

        public int MaxNumberOfTries { get; set; }

        public int GracePeriodBetweenTriesInMilliseconds { get; set; }

        public GenericPipelineTaskAsync(string pipelineTaskName)
        {
            _pipelineTaskNameName = pipelineTaskName;
            // Defaults: a single try, with 100 ms between tries when more are allowed.
            MaxNumberOfTries = 1;
            GracePeriodBetweenTriesInMilliseconds = 100;
        }

        public PipelineExecutionResult Execute(T subject)
        {
            new RetryableTask(() =>
            {
                var t = ObjectFactory.Instance.Resolve<IPipelineTask<T>>(_pipelineTaskNameName);
                t.Execute(subject);
                return;
            }, MaxNumberOfTries, GracePeriodBetweenTriesInMilliseconds)
                .Start();

            // Success comes back once Start returns; the resolved task's own result is not passed
            // on.
            return PipelineExecutionResult.Success;
        }
    }
}
