namespace ZenvaLix.Pipelines
{
    /// <summary>
    /// Interface for a general pipeline task. 
    /// <para>
    /// Execute is the only method and is called 
    /// with an instance of individual Request and Response objects.
    /// </para>
    /// </summary>
    public interface IPipelineTask<T>
    {
        /// <summary>
        /// Runs one step against the subject.
        /// </summary>
        PipelineExecutionResult Execute(T subject);
    }
}
