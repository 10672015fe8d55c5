/*
 * Declares the contract for turning a PurchaseOrder basket into the mini basket view model.
 */
using AutoMapper;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Headless.API.Infrastructure.Helpers
{
    public interface IMiniBasketHelper
    {
        MiniBasketViewModel MapBasket(PurchaseOrder basket);
    }
}
