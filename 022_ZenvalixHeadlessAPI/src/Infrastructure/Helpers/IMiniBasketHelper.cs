using AutoMapper;
using Zenvalix.EntitiesV2;
using Zenvalix.Headless.API.Models.V1.ViewModels;
using Zenvalix.Infrastructure;
using Zenvalix.PXM;
using Zenvalix.Pipelines;

namespace Zenvalix.Headless.API.Infrastructure.Helpers
{
    /// <summary>
    /// Turns a purchase order into the short basket summary sent back to the client.
    /// </summary>
    public interface IMiniBasketHelper
    {
        MiniBasketViewModel MapBasket(PurchaseOrder basket);
    }
}
