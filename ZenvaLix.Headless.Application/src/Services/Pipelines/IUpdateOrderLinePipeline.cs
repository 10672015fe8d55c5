/*
 * Pipeline executed with an UpdateOrderLineInput that returns UpdateOrderLineOutput, honouring a
 * cancellation token.
 */
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface IUpdateOrderLinePipeline
    {
        UpdateOrderLineOutput Execute(UpdateOrderLineInput request, CancellationToken token);
    }
}
