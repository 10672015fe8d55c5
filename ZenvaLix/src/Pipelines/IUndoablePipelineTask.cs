/*
 * A pipeline task that adds an Undo step taking the same subject as Execute.
 */
namespace ZenvaLix.Pipelines
{
    public interface IUndoablePipelineTask<T> : IPipelineTask<T>
    {
        PipelineExecutionResult Undo(T subject);
    }
}
