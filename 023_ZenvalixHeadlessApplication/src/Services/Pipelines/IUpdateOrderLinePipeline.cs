using System.Threading;
using Zenvalix.Headless.Domain;

namespace Zenvalix.Headless.Application.Services.Pipelines
{
    /// <summary>
    /// Step that changes an order line.
    /// </summary>
    public interface IUpdateOrderLinePipeline
    {
        UpdateOrderLineOutput Execute(UpdateOrderLineInput request, CancellationToken token);
    }
}
