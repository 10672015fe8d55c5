/*
 * Writes the basketid cookie for a found basket, expiring BasketLifeTimeDays from now; with 30
 * days, for example, it expires a month ahead. An existing cookie is left alone unless
 * EnableSlidingWindowLifeTime is on, in which case each call pushes the expiry forward again.
 */
using System;
using System.Web;
using ZenvaLix.Infrastructure;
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
            if(subject.Response.PurchaseOrder == null)
            {
                return new PipelineExecutionResult();
            }

            if(HttpContext.Current.Request.Cookies["basketid"] != null && !_basketSettings.EnableSlidingWindowLifeTime)
            {
                return new PipelineExecutionResult();
            }

            var basketCookie = new HttpCookie("basketid", subject.Response.PurchaseOrder.BasketId.ToString())
            {
                Expires = DateTime.Now.AddDays(_basketSettings.BasketLifeTimeDays)
            };

            HttpContext.Current.Response.SetCookie(basketCookie);

            // Also stored in HttpContext.Items so that LoadBasketTask, which checks Items before
            // the request cookies, sees this id during the rest of the same request.
            HttpContext.Current.Items["basketid"] = basketCookie;

            return new PipelineExecutionResult();
        }
    }
}
