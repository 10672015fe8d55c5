using System.Linq;
using System.Threading;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Basket;
using ZenvaLix.Runtime;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    /// <summary>
    /// Recalculates the request's basket through the Basket pipeline, in the request's culture and
    /// price group (the culture and price group the Basket pipeline's tasks read from the thread and
    /// the catalog context, here put on the basket's store).
    /// </summary>
    public class ExecuteBasketPipelineTask : IPipelineTask<IPipelineArgs<BasketRequest, BasketResponse>>
    {
        private readonly IPipeline<PurchaseOrder> _basketPipeline;
        private readonly ICatalogContext _catalogContext;
        private readonly IRepository<PriceGroup> _priceGroupRepository;

        public ExecuteBasketPipelineTask(IPipeline<PurchaseOrder> basketPipeline, ICatalogContext catalogContext, IRepository<PriceGroup> priceGroupRepository)
        {
            _basketPipeline = basketPipeline;
            _catalogContext = catalogContext;
            _priceGroupRepository = priceGroupRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<BasketRequest, BasketResponse> subject)
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = subject.Request.Culture ?? culture;
                // A catalog of the basket's store must allow the price group for the context to take it.
                var priceGroup = _priceGroupRepository.Select(pg => pg.Guid == subject.Request.PriceGroupGuid).FirstOrDefault();
                var store = subject.Request.PurchaseOrder.ProductCatalogGroup;
                var catalog = store?.ProductCatalogs.FirstOrDefault(c => !c.Deleted && c.AllowedPriceGroups.Contains(priceGroup));
                if (catalog != null)
                {
                    _catalogContext.CurrentCatalogGroup = store;
                    _catalogContext.CurrentCatalog = catalog;
                    _catalogContext.CurrentPriceGroup = priceGroup;
                }
                return _basketPipeline.Execute(subject.Request.PurchaseOrder);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
