/*
 * Pipeline executed with a DeleteOrderLineInput that returns DeleteOrderLineOutput, honouring a
 * cancellation token.
 */
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface IDeleteOrderLinePipeline
    {
        DeleteOrderLineOutput Execute(DeleteOrderLineInput request, CancellationToken token);
    }
}
