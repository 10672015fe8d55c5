/*
 * Finds the current basket and puts it on the response. The id comes from the request first, then
 * from a cookie stored in HttpContext.Items during this request, then from the request's basketid
 * cookie. An empty id, an unknown order, or an order whose IsBasket is false leaves the response
 * unchanged.
 */
using System;
using System.Linq;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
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
            Guid basketId = subject.Request.BasketId != Guid.Empty ? subject.Request.BasketId : GetBasketId();

            if(basketId == Guid.Empty)
            {
                return new PipelineExecutionResult();
            }

            var purchaseOrder = GetPurchaseOrder(basketId);

            // An order that the query finds but whose IsBasket is false is not returned as the
            // basket.
            if(purchaseOrder == null || !purchaseOrder.IsBasket)
            {
                return new PipelineExecutionResult();
            }

            subject.Response.PurchaseOrder = purchaseOrder;

            return new PipelineExecutionResult();
        }

        private PurchaseOrder GetPurchaseOrder(Guid basketId)
        {
            return _orderRepository.Select(new SingleBasketQuery(basketId)).FirstOrDefault();
        }


        private Guid GetBasketId()
        {
            // Items is checked first because a task in this request may already have set a fresh
            // cookie there that the incoming request does not yet carry.
            var cookie = HttpContext.Current.Items["basketid"] as HttpCookie;

            Guid basketId = GetBasketIdFromCookie(cookie);

            if(basketId != Guid.Empty)
            {
                return basketId;
            }

            // fall back to the cookie sent with the request
            cookie = HttpContext.Current.Request.Cookies["basketid"];
            basketId = GetBasketIdFromCookie(cookie);

            return basketId;
        }


        /// <summary>
        /// Guid.TryParse sets the out value to Guid.Empty on failure, so a malformed cookie value
        /// behaves the same as having no cookie.
        /// </summary>
        private Guid GetBasketIdFromCookie(HttpCookie cookie)
        {
            Guid basketGuid;

            if(cookie != null)
            {
                Guid.TryParse(cookie.Value, out basketGuid);
            }
            else
            {
                //no cookie, assume no basket exists
                basketGuid = Guid.Empty;
            }

            return basketGuid;
        }
    }
}
