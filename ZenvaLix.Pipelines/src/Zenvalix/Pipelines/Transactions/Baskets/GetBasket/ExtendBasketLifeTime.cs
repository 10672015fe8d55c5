/*
 * Refreshes the "basketid" cookie for the loaded basket, pushing its expiry to BasketLifeTimeDays
 * from now. A request without a basket cookie always gets one written. A request that has one is
 * refreshed only when the sliding-window setting is on.
 */
using System;
using System.Web;
using ZenvaLix.Pipelines.GetBasket;
using ZenvaLix.Settings;

namespace ZenvaLix.Pipelines.Transactions.Baskets.GetBasket
{
    public class ExtendBasketLifeTime : IPipelineTask<IPipelineArgs<GetBasketRequest, GetBasketResponse>>
    {
        private readonly BasketSettings _basketSettings;

        public ExtendBasketLifeTime(BasketSettings basketSettings)
        {
            _basketSettings = basketSettings;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<GetBasketRequest, GetBasketResponse> subject)
        {
            if (subject.Response.PurchaseOrder == null)
                return PipelineExecutionResult.Continue;

            //If there is a cookie and sliding window is not enabled then abort
            if (HttpContext.Current.Request.Cookies["basketid"] != null
                && !_basketSettings.EnableSlidingWindowLifeTime)
                return PipelineExecutionResult.Continue;

            // Example: with the sliding window enabled and 14 days, each get moves the expiry to
            // 14 days after the latest request.
            var cookie = new HttpCookie("basketid", subject.Response.PurchaseOrder.BasketId.ToString())
            {
                Expires = DateTime.Now.AddDays(_basketSettings.BasketLifeTimeDays)
            };

            // SetCookie replaces any same-named cookie already added to this response. Items
            // mirrors the cookie for readers later in the same request.
            HttpContext.Current.Response.SetCookie(cookie);
            HttpContext.Current.Items["basketid"] = cookie;

            return PipelineExecutionResult.Continue;
        }
    }
}
