namespace ZenvaLix.Pipelines
{
    /// <summary>
    /// Represents a processing pipeline. 
    /// <para>A processing pipeline will execute a list of sub tasks in a specified sequence. Typically the first 
    /// a Request to the processing pipeline, will be copied into a Response object. Each task in the pipeline will then run
    /// and modify and/or add contents to the Response as needed. Tasks are executed in sequence.</para>
    /// 
    /// <para>If any of the tasks fail, either an exception will be thrown or the pipeline will terminate and return 
    /// a failed PipelineExecutionResult.</para>
    /// 
    /// As an general best practice every task "in the pipeline" should be able to run in total isolation, which can be
    /// enabled by setting the RequiresTransaction flag on the task.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IPipeline<T>
    {
        /// <summary>
        /// Runs the tasks in sequence. The result is Error, or an exception is thrown, when a task
        /// fails.
        /// </summary>
        PipelineExecutionResult Execute(T subject);
    }
}
