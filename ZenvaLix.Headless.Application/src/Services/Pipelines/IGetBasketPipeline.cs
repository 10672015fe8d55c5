/*
 * Pipeline returning a PurchaseOrder entity for a basket Guid, with no store parameter.
 */
using System;
using System.Threading;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface IGetBasketPipeline
    {
        PurchaseOrder Execute(Guid basketId, CancellationToken cancellationToken);
    }
}
