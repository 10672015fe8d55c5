using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    /// <summary>
    /// A Pipeline Task that will round off product unit price based on currency rounding rule while adding a product to basket.
    /// </summary>
    public class RoundingOffUnitPriceTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        private readonly IRoundingService _roundingService;
		
		public RoundingOffUnitPriceTask(IRoundingService roundingService)
        {
			_roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // The price set by the unit price task is replaced with its rounded value, so this
            // task only has an effect when it runs after that task; a rounding step placed earlier
            // is overwritten.
            subject.Response.OrderLine.Price = _roundingService.Round(subject.Response.OrderLine.Price);
			
            return PipelineExecutionResult.Success;
        }
    }
}
