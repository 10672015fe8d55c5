/*
 * Creates a new basket for a product catalog group and currency and returns its basket id. Both
 * entities are loaded as NHibernate futures, so one round trip fetches them, and a missing one
 * raises a not-found exception. The create-basket pipeline builds the purchase order, the caller's
 * properties are copied onto it, and it is saved again only when there were properties to write.
 */
using NHibernate.Linq;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    using Application.Exceptions;
    using Application.Services.Pipelines;
    using Domain;
    using EntitiesV2;
    using ZenvaLix.Pipelines;
    using ZenvaLix.Pipelines.CreateBasket;
    using System;
    using System.Linq;
    using System.Threading;

    public class CreateNewBasketLegacyPipeline : ICreateNewBasketPipeline
    {
        private readonly IPipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>> _createBasketPipeline;
        private readonly IRepository<Currency> _currencyRepository;
        private readonly IRepository<ProductCatalogGroup> _productCatalogGroupRepository;

        public CreateNewBasketLegacyPipeline(IPipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>> createBasketPipeline,
            IRepository<Currency> currencyRepository, IRepository<ProductCatalogGroup> productCatalogGroupRepository)
        {
            _createBasketPipeline = createBasketPipeline;
            _currencyRepository = currencyRepository;
            _productCatalogGroupRepository = productCatalogGroupRepository;
        }

        public CreateNewBasketOutput Execute(CreateNewBasketInput input, CancellationToken token)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // Both futures are queued before either Value is read, so the first read below runs
            // both queries together.
            var productCatalogGroupFuture = _productCatalogGroupRepository.Select()
                .ToFutureValue(val => val.SingleOrDefault(pgc => pgc.Guid == input.ProductCatalogGroupGuid)
            );
            var currencyFuture = _currencyRepository.Select()
                .ToFutureValue(val => val.SingleOrDefault(c => c.ISOCode == input.Currency));

            var productCatalogGroup = productCatalogGroupFuture.Value;

            if (productCatalogGroup == null)
            {
                throw new ProductCatalogNotFoundException(nameof(productCatalogGroup));
            }

            // The currency query already ran with the catalog group query, so this read costs no
            // further round trip.
            var currency = currencyFuture.Value;
            if (currency == null)
            {
                throw new CurrencyNotFoundException(nameof(currency));
            }

            var createBasketRequest = new CreateBasketRequest();
            // Only the culture's name is passed on, so the input's CultureInfo must be non-null.
            createBasketRequest.CultureCode = input.CultureInfo.Name;
            createBasketRequest.Currency = currency;
            createBasketRequest.ProductCatalogGroup = productCatalogGroup;
            var createBasketResponse = new CreateBasketResponse();
            var createBasketPipelineArgs = new CreateBasketArgs(createBasketRequest, createBasketResponse);

            var pipelineExceutionResult = _createBasketPipeline.Execute(createBasketPipelineArgs);
            // Only an Error result or a missing purchase order counts as failure; any other result
            // that still produced a purchase order is accepted.
            if (pipelineExceutionResult == PipelineExecutionResult.Error || createBasketResponse.PurchaseOrder == null)
            {
                throw new UnexpectedPipelineException("Execution of the pipeline failed.");
            }

            foreach (var key in input.Properties)
            {
                createBasketResponse.PurchaseOrder[key.Key] = key.Value;
            }
            // The extra save happens only when properties were written, so a basket with no
            // properties keeps just what the pipeline stored.
            if (input.Properties.Any())
            {
                createBasketResponse.PurchaseOrder.Save();
            }

            return new CreateNewBasketOutput
            {
                BasketId = createBasketResponse.PurchaseOrder.BasketId
            };
        }
    }
}
