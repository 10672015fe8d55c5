/*
 * Add-to-basket step that sets the new order line's VAT from a unit tax fixed on the request or,
 * if none is fixed, from the tax service. The service is applied to the line's Price in the price
 * group's currency. The step reads OrderLine.Price, so it runs after the step that sets the price.
 */
using ZenvaLix.Catalog;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class CalculateUnitTaxTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        private readonly ITaxService _taxService;

        public CalculateUnitTaxTask(ITaxService taxService)
        {
            _taxService = taxService;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // A fixed unit tax on the request takes precedence. Otherwise tax is worked out from
            // the line Price.
            if (subject.Request.UnitTax == null)
                subject.Request.UnitTax = _taxService.CalculateTax(subject.Request.Product, subject.Request.PriceGroup, new Money(subject.Response.OrderLine.Price, subject.Request.PriceGroup.Currency.ISOCode));

            // Throws when the tax is still null. The message is formatted before the check, even
            // when a tax exists.
            Guard.Against.Null(subject.Request.UnitTax, "Unit tax was not provided as a fixed value nor could it be calculated by TaxService, make sure that taxes can be calculated for product '{0}' in price group '{1}'.".FormatWith(subject.Request.Product.GetSku(), subject.Request.PriceGroup.Name));
            // The computed tax also remains on request.UnitTax, so running again on the same
            // request reuses it.
            subject.Response.OrderLine.VAT = subject.Request.UnitTax.Value;
            return PipelineExecutionResult.Success;
        }
    }
}
