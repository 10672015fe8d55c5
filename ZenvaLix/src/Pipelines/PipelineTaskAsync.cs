/*
 * Runs a named pipeline task for an entity through a RetryableTask, passing the entity as reloaded
 * from IRepository<T> by Id instead of the instance the caller gave.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Threading;

namespace ZenvaLix.Pipelines
{
    public class PipelineTaskAsync<T> : IPipelineTask<T> where T : class, IEntity
    {
        private readonly string _pipelineTaskNameName;

        public PipelineTaskAsync(string pipelineTaskName)
        {
            _pipelineTaskNameName = pipelineTaskName;
            MaxNumberOfTries = 1;
            GracePeriodBetweenTriesInMilliseconds = 100;
        }

        public int MaxNumberOfTries { get; set; }

        public int GracePeriodBetweenTriesInMilliseconds { get; set; }

        public PipelineExecutionResult Execute(T subject)
        {
            // Only the Id is captured; each try calls Get with it and runs the task on what the
            // repository returns.
            var subjectId = subject.Id;

            new RetryableTask(() =>
            {
                var st = ObjectFactory.Instance.Resolve<IRepository<T>>().Get(subjectId);
                var pipeline = ObjectFactory.Instance.Resolve<IPipelineTask<T>>(_pipelineTaskNameName);
                pipeline.Execute(st);
                return;
            }, MaxNumberOfTries, GracePeriodBetweenTriesInMilliseconds)
                .Start();

            // Success is returned once Start returns, whatever the resolved task reports.
            return PipelineExecutionResult.Success;
        }
    }
}
