/*
 * Looks up an order by its order guid, throwing a not-found exception when none exists and
 * otherwise returning the matching entity.
 */
using System;
using System.Linq;
using System.Threading;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.NHibernate;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    public class GetOrderLegacyPipeline : IGetOrderPipeline
    {
        private readonly IRepository<PurchaseOrder> _orderRepository;

        public GetOrderLegacyPipeline(IRepository<PurchaseOrder> orderRepository)
        {
            _orderRepository = orderRepository;
        }

        public PurchaseOrder Execute(Guid orderId, CancellationToken cancellationToken)
        {
            // This runs as a separate existence query, so a found order costs two round trips:
            // this one and the fetch below.
            var order = _orderRepository.Select(b => b.OrderGuid == orderId).Any();
            if (!order) throw new OrderNotFoundException(nameof(orderId));

            // SingleOrDefault throws if more than one order shares the guid.
            return _orderRepository.SingleOrDefault(o => o.OrderGuid == orderId);
        }
    }
}
