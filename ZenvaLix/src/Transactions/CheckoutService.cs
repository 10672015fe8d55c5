using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Runtime;

namespace ZenvaLix.Transactions
{
    
	
    public class CheckoutService
    {
	    private readonly INumberSeriesService _numberSeriesService;

		[Obsolete("Use the INumberSeriesService and the CheckoutPipeline directly.")]
	    public CheckoutService(INumberSeriesService numberSeriesService)
	    {
		    _numberSeriesService = numberSeriesService;
	    }

	    /// <summary>
        /// Gets a new ordernumber for the current store
        /// </summary>
        /// <seealso cref="GetOrderNumber(string)"/>
        /// <returns>A new order number</returns>
        public string GetOrderNumber()
        {
            var orderNumberSerie = TryFindProductCatalogGroup().OrderNumberSerie;

            if(orderNumberSerie == null)
            {
                throw new NullReferenceException("No order number series exists.");
            }

            return GetOrderNumber(orderNumberSerie.OrderNumberName);
        }

        private ProductCatalogGroup TryFindProductCatalogGroup()
        {
            var store = SiteContext.Current.CatalogContext.CurrentCatalogGroup;

            if (store == null)
            {
                throw new InvalidOperationException(
                        "Failed to retrieve store by Sitecontext. Make sure that hostName is configured on store if multiple stores exists.");
            }

            return store;
        }

        /// <summary>
        /// Gets a new ordernumber based on the specified ordernumber
        /// serie name
        /// </summary>
        /// <returns>A new order number</returns>
		[Obsolete("Use INumberSeriesService")]
	    public string GetOrderNumber(string orderNumberName)
	    {
		    return _numberSeriesService.GetNumber(orderNumberName);
	    }

        /// <summary>
        /// Executes the checkout pipeline with the target purchase
        /// order.
        /// </summary>
        [Obsolete("Call the checkout pipeline directly")]
        public PurchaseOrder Checkout(Basket basket)
        {
            var checkoutPipeline = PipelineFactory.Create<PurchaseOrder>("Checkout");

            return checkoutPipeline.Execute(basket.PurchaseOrder) != PipelineExecutionResult.Error ? basket.PurchaseOrder : null;
        }
    }
}
