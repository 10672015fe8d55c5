/*
 * Works as a task in the GetBasket pipeline and copies the basket into Commerce Connect. It stores
 * the current contact's id on the purchase order, maps the order to a Cart with the injected
 * mapper, and runs either the createCart or the resumeCart Sitecore pipeline with it. The request
 * also carries the site name from the current Sitecore context.
 */
using Sitecore.Commerce.Contacts;
using Sitecore.Commerce.Entities;
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Pipelines;
using Sitecore.Commerce.Services.Carts;
using Sitecore.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetBasket;
using ZenvaLix.Sitecore.CommerceConnect.Mapping;
using ZenvaLix.Sitecore.CommerceConnect.Models;

namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.ZenvaLix.RunSitecoreCommerceCreateOrResumeCart
{
    public class RunSitecoreCommerceCreateOrResumeCart : IPipelineTask<IPipelineArgs<GetBasketRequest, GetBasketResponse>>
    {
        private readonly IMapping<PurchaseOrder, Cart> _mapPurchaseOrderToCart;

        public RunSitecoreCommerceCreateOrResumeCart(IMapping<PurchaseOrder, Cart> mapPurchaseOrderToCart)
        {
            _mapPurchaseOrderToCart = mapPurchaseOrderToCart;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<GetBasketRequest, GetBasketResponse> subject)
        {
            // When the response has no order there is nothing to copy, and the task still reports
            // success instead of failing.
            if (subject.Response.PurchaseOrder == null) return PipelineExecutionResult.Success;

            var contactFactory = new ContactFactory();
            var userId = contactFactory.GetContact();

            // The contact id is written onto the order under "CommerceConnectUserIdentifier"
            // before the order is mapped to a cart.
            subject.Response.PurchaseOrder["CommerceConnectUserIdentifier"] = userId;

            // A new order runs commerce.carts.createCart and an existing order runs
            // commerce.carts.resumeCart; both get arguments built the same way.
            if (subject.Response.PurchaseOrderIsNew)
            {
                var args = CreateServicePipelineArgs(subject, userId);

                CorePipeline.Run("commerce.carts.createCart", args);
            }
            else
            {
                var args = CreateServicePipelineArgs(subject, userId);
                CorePipeline.Run("commerce.carts.resumeCart", args);
            }

            return PipelineExecutionResult.Success;
        }

        private ServicePipelineArgs CreateServicePipelineArgs(IPipelineArgs<GetBasketRequest, GetBasketResponse> subject, string userId)
        {
            var request = new CreateOrResumeCartRequest(global::Sitecore.Context.GetSiteName(), userId, null, null);
            // The order is mapped again on each call, so the result cart reflects the order as it
            // stands at that moment.
            var result = new CartResult { Cart = _mapPurchaseOrderToCart.Map(subject.Response.PurchaseOrder) };
            return new ServicePipelineArgs(request, result);
        }
    }
}
