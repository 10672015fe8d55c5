using System;
using System.Threading;
using Zenvalix.EntitiesV2;

namespace Zenvalix.Headless.Application.Services.Pipelines
{
    /// <summary>
    /// Loads an order as a PurchaseOrder entity.
    /// </summary>
    public interface IGetOrderPipeline
    {
        PurchaseOrder Execute(Guid orderId, CancellationToken cancellationToken);
    }
}
