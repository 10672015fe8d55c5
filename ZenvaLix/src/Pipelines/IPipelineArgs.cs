/*
 * A covariant, read-only pair of a Request and a Response.
 */
namespace ZenvaLix.Pipelines
{
    public interface IPipelineArgs<out TRequest, out TResponse>
    {
        TRequest Request { get; }
        TResponse Response { get; }
    }
}
