/*
 * Pipeline returning a PurchaseOrder entity for an order Guid, with no store parameter.
 */
using System;
using System.Threading;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface IGetOrderPipeline
    {
        PurchaseOrder Execute(Guid orderId, CancellationToken cancellationToken);
    }
}
