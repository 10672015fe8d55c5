using System;
using System.Threading;
using Zenvalix.EntitiesV2;

namespace Zenvalix.Headless.Application.Services.Pipelines
{
    /// <summary>
    /// Loads a basket as a PurchaseOrder entity.
    /// </summary>
    public interface IGetBasketPipeline
    {
        PurchaseOrder Execute(Guid basketId, CancellationToken cancellationToken);
    }
}
