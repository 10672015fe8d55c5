/*
 * Returns one order, or whether it exists, for a store the caller holds a matching clientId claim
 * for. Get confirms existence through Exists and loads the order through the get-order pipeline.
 * It then marks the order's dates as UTC, maps it to GetOrderOutput and fills in order and
 * order-line properties by separate mapping.
 */
using System;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZenvaLix.Extensions;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    public class OrderService : IOrderService
    {
        private readonly IAuthorizer _authorizer;
        private readonly IGetOrderPipeline _getOrderPipeline;
        private readonly IMapper _mapper;
        private readonly IOrderRepository _orderRepository;

        public OrderService(
            IAuthorizer authorizer,
            IMapper mapper,
            IGetOrderPipeline getOrderPipeline,
            IOrderRepository orderRepository)
        {
            _authorizer = authorizer;
            _mapper = mapper;
            _getOrderPipeline = getOrderPipeline;
            _orderRepository = orderRepository;
        }

        public bool Exists(Guid orderId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", storeId.ToString());

            return _orderRepository.Exists(orderId, legacyStoreId, cancellationToken);
        }
        
        public GetOrderOutput Get(Guid orderId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken)
        {
            _authorizer.RequireAuthenticated();
            _authorizer.RequireClaim("clientId", storeId.ToString());

            // Exists repeats the authorization and scopes the lookup to the legacy store. An order
            // from another store therefore surfaces as OrderNotFoundException rather than being
            // loaded by the pipeline, which takes only the order id.
            if (!Exists(orderId, storeId, legacyStoreId, cancellationToken))
            {
                throw new OrderNotFoundException("Order does not exist.");
            }

            var order = _getOrderPipeline.Execute(orderId, cancellationToken);
            // SpecifyKind relabels the stored value as UTC without shifting it, so the output
            // dates carry a UTC kind.
            order.CreatedDate = DateTime.SpecifyKind(order.CreatedDate, DateTimeKind.Utc);
            if (order.CompletedDate != null)
            {
                order.CompletedDate = DateTime.SpecifyKind((DateTime)order.CompletedDate, DateTimeKind.Utc);
            }

            var orderOutput = _mapper.Map<GetOrderOutput>(order);

            orderOutput.OrderProperties = order.OrderProperties
                .Select(o =>
                {
                    return _mapper.Map<OrderPropertyOutput>(o);
                })
                .ToArray();

            // Output lines are matched back to the source lines by Guid against the mapped Id. An
            // output line with no match keeps whatever properties the main mapping gave it, and a
            // null OrderLines collection is skipped.
            foreach (var orderLine in orderOutput.OrderLines ?? new List<OrderLineOutput>())
            {
                var ol = order.OrderLines.FirstOrDefault(x => x.Guid == orderLine.Id);

                if (ol != null)
                {
                    orderLine.OrderLineProperties = ol.OrderProperties
                        .Select(o =>
                        {
                            return _mapper.Map<OrderPropertyOutput>(o);
                        })
                        .ToArray();
                }
            }

            return orderOutput;
        }
    }
}
