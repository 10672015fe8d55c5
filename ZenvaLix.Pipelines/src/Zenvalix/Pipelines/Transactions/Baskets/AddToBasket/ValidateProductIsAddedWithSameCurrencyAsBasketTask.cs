using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    /// <summary>
    /// A pipeline task to validate if product added is with same marketing currency as basket. Otherwise exception is thrown.
    /// </summary>
    public class ValidateProductIsAddedWithSameCurrencyAsBasketTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // Currencies are compared with the inequality operator, so the currency objects must
            // be equal under that operator; a product in another currency makes the guard throw
            // before any line is priced.
            Guard.Against.InvalidOperation(subject.Request.PriceGroup.Currency != subject.Request.PurchaseOrder.BillingCurrency, string.Format("Items cannot be added with different currency '{0}' from billing currency '{1}' of order.", subject.Request.PriceGroup.Currency.ISOCode, subject.Request.PurchaseOrder.BillingCurrency.ISOCode));

            return PipelineExecutionResult.Success;
        }
    }
}
