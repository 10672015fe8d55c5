/*
 * Builds a new basket, a PurchaseOrder in Basket status, from the request's catalog group and
 * currency, and puts it on the response for later tasks such as saving.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines.CreateBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateBasket
{
    /// <summary>
    /// Creates a new basket for the requested product catalog group and currency.
    /// </summary>
    public class CreateBasketTask : IPipelineTask<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>
    {
        private readonly IRepository<OrderStatus> _orderStatusRepository;
        private readonly ILocalizationContext _localizationContext;
        public CreateBasketTask(IRepository<OrderStatus> orderStatusRepository, ILocalizationContext localizationContext)
        {
            _orderStatusRepository = orderStatusRepository;
            _localizationContext = localizationContext;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<CreateBasketRequest, CreateBasketResponse> subject)
        {
            // Both the catalog group and the currency are checked before any basket is built.
            Guard.Against.NullArgument(subject.Request.ProductCatalogGroup);
            Guard.Against.NullArgument(subject.Request.Currency);
            subject.Response.PurchaseOrder = CreateBasket(subject.Request.ProductCatalogGroup, subject.Request.Currency);
            // A culture code on the request wins; when it is null, the localization context's
            // current culture code set in CreateBasket stays.
            subject.Response.PurchaseOrder.CultureCode = subject.Request.CultureCode ?? subject.Response.PurchaseOrder.CultureCode;
            return PipelineExecutionResult.Success;
        }

        private PurchaseOrder CreateBasket(ProductCatalogGroup catalogGroup, Currency currency)
        {
            // The status is loaded by the Basket status code's id, and each basket gets a fresh
            // BasketId and a CreatedDate in local server time.
            return new PurchaseOrder
                       {
                           OrderStatus = _orderStatusRepository.Get((int)OrderStatusCode.Basket),
                           ProductCatalogGroup = catalogGroup,
                           BillingCurrency = currency,
                           BasketId = Guid.NewGuid(),
                           CreatedDate = DateTime.Now,
                           CultureCode = _localizationContext.CurrentCultureCode
                       };
        }
    }
}
