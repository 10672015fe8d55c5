/*
 * Writes the created basket's id into a "basketid" cookie that expires BasketLifeTimeDays from
 * now. It also mirrors the cookie into HttpContext.Current.Items, so code later in the same
 * request, such as LoadBasketTask, can find the id before the browser sends it back.
 */
using System;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.CreateBasket;
using ZenvaLix.Settings;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateBasket
{
    public class PersistBasketToCookieTask : IPipelineTask<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>
    {
        private readonly BasketSettings _basketSettings;

        public PersistBasketToCookieTask(BasketSettings basketSettings)
        {
            _basketSettings = basketSettings;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<CreateBasketRequest, CreateBasketResponse> subject)
        {
            // With no order, or an empty BasketId, there is nothing to persist, so no cookie is
            // set.
            if (subject.Response.PurchaseOrder == null)
                return PipelineExecutionResult.Success;

            if (subject.Response.PurchaseOrder.BasketId.Equals(Guid.Empty))
                return PipelineExecutionResult.Success;

            var cookie = new HttpCookie("basketid", subject.Response.PurchaseOrder.BasketId.ToString());
            // Uses local time. With BasketLifeTimeDays of 30, the cookie expires 30 days after
            // this request.
            cookie.Expires = DateTime.Now.AddDays(_basketSettings.BasketLifeTimeDays);
            HttpContext.Current.Response.Cookies.Add(cookie);
            //The response cookie is not readable during this request, so keep it in the request items as well.
            HttpContext.Current.Items["basketid"] = cookie;

            return PipelineExecutionResult.Success;
        }
    }
}
