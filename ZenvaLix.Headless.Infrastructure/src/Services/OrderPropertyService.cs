/*
 * Adds, updates, deletes and reads key/value order properties that sit either on a basket itself
 * or on one of its order lines. Every public method first checks that the caller is authenticated
 * and holds a clientId claim for the store, then loads the basket through the get-basket pipeline.
 * The three write methods also require the price group to exist, change and save the property, and
 * then run the basket pipeline over the loaded basket with the given culture and price group. A
 * pipeline result of Error becomes an exception; otherwise the basket is returned with a success
 * flag.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Basket;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class OrderPropertyService : IOrderPropertyService
    {
        private readonly IAuthorizer _authorizer;
        private readonly IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> _basketPipeline;
        private readonly IBasketService _basketService;
        private readonly IGetBasketPipeline _getBasketPipeline;
        private readonly IMapper _mapper;
        private readonly IRepository<OrderProperty> _orderPropertyRepository;
        private readonly IPriceGroupRepository _priceGroupRepository;
        private readonly IOrderlineRepository _orderlineRepository;

        /// <summary>
        /// Each dependency is checked for null here, so a missing registration fails at
        /// construction rather than on first use.
        /// </summary>
        public OrderPropertyService(IAuthorizer authorizer,
            IRepository<OrderProperty> orderPropertyRepository,
            IBasketService basketService,
            IMapper mapper,
            IGetBasketPipeline getBasketPipeline,
            IPriceGroupRepository priceGroupRepository,
            IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> basketPipeline,
            IOrderlineRepository orderlineRepository)
        {
            _authorizer = authorizer ?? throw new ArgumentNullException(nameof(authorizer));
            _orderPropertyRepository = orderPropertyRepository ?? throw new ArgumentNullException(nameof(orderPropertyRepository));
            _basketService = basketService ?? throw new ArgumentNullException(nameof(basketService));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _getBasketPipeline = getBasketPipeline ?? throw new ArgumentNullException(nameof(getBasketPipeline));
            _basketPipeline = basketPipeline ?? throw new ArgumentNullException(nameof(basketPipeline));
            _orderlineRepository = orderlineRepository ?? throw new ArgumentNullException(nameof(orderlineRepository));
            _priceGroupRepository = priceGroupRepository ?? throw new ArgumentNullException(nameof(priceGroupRepository));
        }

        /// <summary>
        /// Sets key to value on the order line whose Guid equals lineId, or on the basket itself
        /// when lineId is null. This method checks the price group before loading the basket, while
        /// delete and update load the basket first. Example: with lineId null and basket["gift"]
        /// null, the value is stored, the basket is saved and the pipeline runs.
        /// </summary>
        public AddBasketOrderPropertyOutput AddBasketOrderProperty(
            CultureInfo culture,
            string key,
            string value,
            Guid basketId,
            Guid storeId,
            Guid? lineId,
            int legacyStoreId,
            Guid priceGroupId,
            CancellationToken token
        )
        {
            IsAuthenticated(storeId);
 
            if (!_priceGroupRepository.Exists(priceGroupId, token))
            {
                throw new PriceGroupNotFoundException("PriceGroup does not exist.");
            }

            var basket = _getBasketPipeline.Execute(basketId, token);

            if (lineId.HasValue)
            {
                var line = basket.OrderLines.FirstOrDefault(orderLine => orderLine.Guid == lineId);

                if (line == null)
                {
                    throw new OrderLineNotFoundException($"OrderLine {lineId} does not exist");
                }

                // A non-null value under key counts as an existing property, so adding never
                // overwrites. A value is changed through UpdateBasketOrderProperty, which works by
                // property id instead.
                if (line[key] != null)
                {
                    throw new OrderPropertyExistsException($"A property with the key {key} already exists on the order line {lineId} on basket {basketId}");
                }

                line[key] = value;
                // Only the line is saved in this branch; the pipeline below then runs over the
                // basket that contains it.
                line.Save();
            }
            else
            {
                if (basket[key] != null)
                {
                    throw new OrderPropertyExistsException($"A property with the key {key} already exists on the basket {basketId}");
                }

                basket[key] = value;

                basket.Save();
            }

            var request = new BasketRequest
            {
                Culture = culture,
                PriceGroupGuid = priceGroupId,
                PurchaseOrder = basket
            };

            var response = new BasketResponse();

            // The property is saved before the pipeline runs, so an Error result throws but leaves
            // the saved value in place.
            var result = _basketPipeline.Execute(new BasketPipelineArgs(request, response));

            if (result == PipelineExecutionResult.Error)
            {
                throw new UnexpectedPipelineException("Execution of the pipeline failed.");
            }

            // Any result other than Success or Error returns normally with Success set to false.
            return new AddBasketOrderPropertyOutput
            {
                Success = result == PipelineExecutionResult.Success,
                Basket = basket
            };
        }

        /// <summary>
        /// Removes the property with orderPropertyId from basket basketId, looking at the given
        /// line's properties or at basket-level properties only. A property that is not found is
        /// not an error: the pipeline still runs and the basket is returned.
        /// </summary>
        public DeleteBasketPropertiesOutput DeleteBasketOrderProperty(string culture, Guid basketId, Guid storeId, Guid? lineId, int legacyStoreId, Guid orderPropertyId, Guid priceGroupId, CancellationToken token)
        {
            IsAuthenticated(storeId);

            var order = _getBasketPipeline.Execute(basketId, token);

            if (!_priceGroupRepository.Exists(priceGroupId, token))
            {
                throw new PriceGroupNotFoundException("PriceGroup does not exist.");
            }

            var orderPropertyQuery = _orderPropertyRepository
                .Select()
                .Where(p => p.Order.BasketId == basketId && p.Guid == orderPropertyId);

            if (lineId.HasValue)
            {
                // The scope filter keeps a property id from matching at the wrong level. For
                // example, a line-level property id sent with lineId null finds nothing, so
                // nothing is deleted.
                orderPropertyQuery = orderPropertyQuery.Where(p => p.OrderLine != null && p.OrderLine.Guid == lineId);
            }
            else
            {
                orderPropertyQuery = orderPropertyQuery.Where(p => p.OrderLine == null);
            }

            var orderProperty = orderPropertyQuery.FirstOrDefault();

            if (orderProperty != null)
            {
                // The property is removed from the in-memory collections of its line and order
                // before Delete, so those loaded objects no longer list it.
                if (orderProperty.OrderLine != null)
                {
                    orderProperty.OrderLine.OrderProperties.Remove(orderProperty);
                }

                if (orderProperty.Order != null)
                {
                    orderProperty.Order.OrderProperties.Remove(orderProperty);
                }

                orderProperty.Delete();
            }

            // The culture name is parsed here, after the delete. An unrecognised name makes the
            // CultureInfo constructor throw even though the property is already gone.
            var request = new BasketRequest
            {
                Culture = new CultureInfo(culture),
                PriceGroupGuid = priceGroupId,
                PurchaseOrder = order
            };

            var response = new BasketResponse();

            var result = _basketPipeline.Execute(new BasketPipelineArgs(request, response));

            if (result == PipelineExecutionResult.Error)
            {
                throw new UnexpectedPipelineException("Execution of the pipeline failed.");
            }

            return new DeleteBasketPropertiesOutput
            {
                Success = result == PipelineExecutionResult.Success,
                Basket = order
            };
        }

        /// <summary>
        /// Replaces the value of the property with orderPropertyId, scoped like the delete. Unlike
        /// the delete, it throws when lineId names no line on the loaded basket or when the
        /// property is not found.
        /// </summary>
        public UpdateBasketPropertiesOutput UpdateBasketOrderProperty(string culture, string newValue, Guid basketId, Guid storeId, Guid? lineId, int legacyStoreId, Guid orderPropertyId, Guid priceGroupId, CancellationToken token)
        {
            IsAuthenticated(storeId);

            var order = _getBasketPipeline.Execute(basketId, token);

            if (lineId.HasValue && !order.OrderLines.Any(x => (x.Guid == lineId)))
            {
                throw new OrderLineNotFoundException($"OrderLine {lineId} does not exist");
            }

            if (!_priceGroupRepository.Exists(priceGroupId, token))
            {
                throw new PriceGroupNotFoundException("PriceGroup does not exist.");
            }

            var orderPropertyQuery = _orderPropertyRepository
                .Select()
                .Where(p => p.Order.BasketId == basketId && p.Guid == orderPropertyId);

            if (lineId.HasValue)
            {
                orderPropertyQuery = orderPropertyQuery.Where(p => p.OrderLine != null && p.OrderLine.Guid == lineId);
            }
            else
            {
                orderPropertyQuery = orderPropertyQuery.Where(p => p.OrderLine == null);
            }

            var orderProperty = orderPropertyQuery.FirstOrDefault();

            if (orderProperty == null)
            {
                throw new OrderPropertyNotFoundException("Orderline does not have this property");
            }

            // A null newValue is stored as an empty string, so the saved value is never null.
            orderProperty.Value = newValue ?? "";
            orderProperty.Save();

            var request = new BasketRequest
            {
                Culture = new CultureInfo(culture),
                PriceGroupGuid = priceGroupId,
                PurchaseOrder = order
            };

            var response = new BasketResponse();

            // The culture is parsed only after the new value has been saved. An invalid culture or
            // a pipeline Error therefore throws while the change is already persisted.
            var result = _basketPipeline.Execute(new BasketPipelineArgs(request, response));

            if (result == PipelineExecutionResult.Error)
            {
                throw new UnexpectedPipelineException("Execution of the pipeline failed.");
            }

            // Success is true whenever no exception was thrown, even if the pipeline result was
            // something other than Success.
            return new UpdateBasketPropertiesOutput
            {
                Success = true,
                Basket = order
            };
        }

        /// <summary>
        /// Without lineId, this returns the basket's properties that have no order line. With
        /// lineId, it returns that line's own OrderProperties and throws if the line is not on the
        /// basket. It does not check the price group or run the basket pipeline.
        /// </summary>
        public GetOrderPropertiesOutput GetBasketOrderProperties(Guid basketId, Guid storeId, Guid? lineId, int legacyStoreId, CancellationToken token)
        {
            IsAuthenticated(storeId);

            var basket = _getBasketPipeline.Execute(basketId, token);
            var properties = basket.OrderProperties.Where(p => p.OrderLine == null);

            if (lineId.HasValue)
            {
                var line = basket.OrderLines.FirstOrDefault(orderLine => orderLine.Guid == lineId)
                           ?? throw new OrderLineNotFoundException($"OrderLine {lineId} does not exist");
                properties = line.OrderProperties;
            }

            return new GetOrderPropertiesOutput
            {
                Properties = properties.Select(p => _mapper.Map<OrderPropertyOutput>(p)).ToArray()
            };
        }

        /// <summary>
        /// Checks both that the caller is authenticated and that the clientId claim equals the
        /// storeId string in Guid's default hyphenated form. The method returns nothing, so any
        /// rejection has to come from the authorizer calls.
        /// </summary>
        private void IsAuthenticated(Guid storeId)
        {
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", storeId.ToString());
        }
    }
}
