/*
 * Pipeline outcome levels, numbered from Success at 0 up to Error at 2.
 */
namespace ZenvaLix.Pipelines
{
    public enum PipelineExecutionResult
    {
        Success = 0,
        Warning = 1,
        Error = 2
    }
}
