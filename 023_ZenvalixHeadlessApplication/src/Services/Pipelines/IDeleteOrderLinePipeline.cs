using System.Threading;
using Zenvalix.Headless.Domain;

namespace Zenvalix.Headless.Application.Services.Pipelines
{
    /// <summary>
    /// Step that removes an order line.
    /// </summary>
    public interface IDeleteOrderLinePipeline
    {
        DeleteOrderLineOutput Execute(DeleteOrderLineInput request, CancellationToken token);
    }
}
