/*
 * Finds the current basket by reading a basket id first from this request's Items, then from the
 * browser's "basketid" cookie, and loading the matching order from the repository. Only an order
 * still marked as a basket is put on the response; otherwise the response is left unchanged, so a
 * later task can create one. Needs a live HttpContext.Current.
 */
using System;
using System.Linq;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.GetBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.GetBasket
{
    public class LoadBasketTask : IPipelineTask<IPipelineArgs<GetBasketRequest, GetBasketResponse>>
    {
        private readonly IRepository<PurchaseOrder> _orderRepository;

        public LoadBasketTask(IRepository<PurchaseOrder> orderRepository)
        {
            _orderRepository = orderRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<GetBasketRequest, GetBasketResponse> subject)
        {
            Guid basketId = GetBasketId();

            if (basketId == Guid.Empty)
                return PipelineExecutionResult.Continue;

            var purchaseOrder = GetPurchaseOrder(basketId);

            // An id that points at an order no longer marked IsBasket is treated as having no
            // basket.
            if (purchaseOrder == null || purchaseOrder.IsBasket == false)
                return PipelineExecutionResult.Continue;

            subject.Response.PurchaseOrder = purchaseOrder;
            return PipelineExecutionResult.Continue;
        }

        private PurchaseOrder GetPurchaseOrder(Guid basketId)
        {
            return _orderRepository.Select(new ZenvaLix.EntitiesV2.Queries.Orders.SingleBasketQuery(basketId)).FirstOrDefault();
        }

        private Guid GetBasketId()
        {
            // Items is checked first because a cookie written earlier in this request only shows
            // up in Request.Cookies on the next request.
            var cookie = HttpContext.Current.Items["basketid"] as HttpCookie;
            var guid = GetBasketIdFromCookie(cookie);
            if (guid != Guid.Empty)
                return guid;
            cookie = HttpContext.Current.Request.Cookies["basketid"];
            guid = GetBasketIdFromCookie(cookie);
            return guid;
        }

        private Guid GetBasketIdFromCookie(HttpCookie cookie)
        {
            Guid basketId;
            // TryParse sets basketId to Guid.Empty when parsing fails. So a value such as "abc"
            // counts as no id, and the request cookie is tried next.
            if (cookie != null)
                Guid.TryParse(cookie.Value, out basketId);
            else
                basketId = Guid.Empty;
            return basketId;
        }
    }
}
