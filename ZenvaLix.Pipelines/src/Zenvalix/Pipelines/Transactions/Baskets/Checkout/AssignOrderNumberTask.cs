using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    /// <summary>
    /// Used to assign an order number to a purchase order.
    /// 
    /// If the order number is not set, the system uses the <see cref="OrderNumberSerie">OrderNumberSerie</see>
    /// from the <see cref="ProductCatalogGroup">ProductCatalogGroup</see>, to generate the unique order number.
    /// <example>
    /// OrderNumberSerie shows the order number as 90000. Next generation of an order number returns 90001.
    /// </example>
    /// </summary>
    public class AssignOrderNumberTask : IPipelineTask<PurchaseOrder>
    {
        readonly INumberSeriesService _numberSeriesService;

        public AssignOrderNumberTask(INumberSeriesService numberSeriesService)
        {
            _numberSeriesService = numberSeriesService;
        }

        /// <summary>
        /// If the purchase order already has an order number this task will ignore the order. Otherwise
        /// it will attempt to generate a new order number. Lastly, it sets the purchase order order number.
        /// </summary>
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // An order that already has a number keeps it, so running the step again does not use
            // up another number.
            if (string.IsNullOrEmpty(subject.OrderNumber))
            {
                var orderNumberSerie = subject.ProductCatalogGroup.OrderNumberSerie;

                // Without a configured series no number can be generated, so checkout stops here.
                if (orderNumberSerie == null)
                {
                    throw new InvalidOperationException(
                        string.Format(
                            "Could not set order number for order as no OrderNumberSeries has been configured for store: {0}. Please select the store under the stores node in the backend and select the OrderNumber series.",
                            subject.ProductCatalogGroup.Name));
                }
                
                // The next number comes from the named series, for example 90001 after 90000.
                subject.OrderNumber = _numberSeriesService.GetNumber(orderNumberSerie.OrderNumberName);
            }
            return PipelineExecutionResult.Success;
        }
    }
}
