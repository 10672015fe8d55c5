/*
 * Reads the current catalog group and price group from the resolved catalog context and passes
 * them, with creation enabled, to the named GetBasket pipeline. It then maps the order in that
 * pipeline's response to a Cart through the mapper registered as "PurchaseOrderToCart", and writes
 * the Cart onto the Commerce Connect result.
 */
using System.ComponentModel.Design;
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Pipelines;
using Sitecore.Commerce.Services.Carts;
using Sitecore.Diagnostics;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetBasket;
using ZenvaLix.Runtime;
using ZenvaLix.Sitecore.CommerceConnect.Mapping;

namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.Carts.CreateOrResumeCart
{
    /// <summary>
    /// Answers a Commerce Connect create-or-resume cart request by running the zenvaLix GetBasket
    /// pipeline and mapping the resulting order into the result cart.
    /// </summary>
    public class RunGetBasket : PipelineProcessor<ServicePipelineArgs>
    {
        public override void Process(ServicePipelineArgs args)
        {
          
            var zenvalixCatalogContext = ObjectFactory.Instance.Resolve<ICatalogContext>();
            // Create is set to true. The catalog group and price group are read from the context
            // once, when this processor runs.
            var basketPipelineTask = new GetBasketPipelineArgs(
                new GetBasketRequest
                {
                    ProductCatalogGroup = zenvalixCatalogContext.CurrentCatalogGroup,
                    PriceGroup = zenvalixCatalogContext.CurrentPriceGroup,
                    Create = true
                }
                ,new GetBasketResponse());

            // The pipeline and the mapper are looked up by name on every call, and neither is
            // cached.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<GetBasketRequest, GetBasketResponse>>>("GetBasket");
            pipeline.Execute(basketPipelineTask);

            // args.Result has to be a CartResult, because any other result type makes the cast on
            // the next line throw.
            Cart cart = ObjectFactory.Instance.Resolve<IMapping<PurchaseOrder, Cart>>("PurchaseOrderToCart").Map(basketPipelineTask.Response.PurchaseOrder);

            ((CartResult) args.Result).Cart = cart;
        }
    }
}
