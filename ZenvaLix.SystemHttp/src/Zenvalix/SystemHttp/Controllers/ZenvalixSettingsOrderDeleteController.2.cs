/*
 * Exposes DELETE endpoints under zenvalixapi/Settings/Orders for shipping methods, payment
 * methods, countries, currencies and order number series. Every action has the same shape. It
 * resolves a delete pipeline named after the entity from ObjectFactory, fetches the entity with
 * that type's static Get, and returns 400 when the result is null. Otherwise it runs the pipeline
 * and returns 200.
 */
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("zenvalixapi/Settings/Orders")]
    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    public class ZenvalixSettingsOrderDeleteController : ApiController
    {
        #region ShippingMethods
        [Route("ShippingMethod/{shippingMethodId}/delete")]
        public IHttpActionResult DeleteShippingMethod(int shippingMethodId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<ShippingMethod>>("DeleteShippingMethod");
            var shippingMethod = ShippingMethod.Get(shippingMethodId);
            if (shippingMethod == null)
            {
                // An id of zero or below is not rejected up front. It is passed to Get like any
                // other id and ends here only if Get returns null.
                return BadRequest(string.Format("Shipping Method with id {0} was not found", shippingMethodId));
            }
            
            // Any return value of Execute is not read. The 200 reply means only that the pipeline
            // call returned without throwing.
            pipeline.Execute(shippingMethod);

            return Ok();
        }
        #endregion

        #region PaymentMethods
        [Route("PaymentMethod/{paymentMethodId}/delete")]
        public IHttpActionResult DeletePaymentMethod(int paymentMethodId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<PaymentMethod>>("DeletePaymentMethod");
            var paymentMethod = PaymentMethod.Get(paymentMethodId);
            if (paymentMethod == null)
            {
                return BadRequest(string.Format("Payment Method with id {0} was not found", paymentMethodId));
            }
            
            pipeline.Execute(paymentMethod);

            return Ok();
        }
        #endregion

        #region Currencies
        /// <summary>
        /// The Currencies region also holds the country endpoint. Regions only group code and have
        /// no effect on routing.
        /// </summary>
        [Route("Country/{countryId}/delete")]
        public IHttpActionResult DeleteCountry(int countryId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<Country>>("DeleteCountry");
            var country = Country.Get(countryId);
            if (country == null)
            {
                return BadRequest(string.Format("Country with id {0} was not found", countryId));
            }
            
            pipeline.Execute(country);

            return Ok();
        }

        [Route("Currency/{currencyId}/delete")]
        public IHttpActionResult DeleteCurrency(int currencyId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<Currency>>("DeleteCurrency");
            var currency = Currency.Get(currencyId);
            if (currency == null)
            {
                return BadRequest(string.Format("Currency with id {0} was not found", currencyId));
            }
            
            pipeline.Execute(currency);
            return Ok();
        }
        #endregion

        /// <summary>
        /// The route segment is OrderNumber, while the parameter and pipeline name use
        /// OrderNumberSerie. The URL carries the id as {orderNumberSerieId}.
        /// </summary>
        [Route("OrderNumber/{orderNumberSerieId}/delete")]
        public IHttpActionResult DeleteOrderNumberSerie(int orderNumberSerieId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<OrderNumberSerie>>("DeleteOrderNumberSerie");
            var orderNumberSerie = OrderNumberSerie.Get(orderNumberSerieId);
            if (orderNumberSerie == null)
            {
                return BadRequest(string.Format("Order Number Serie with id {0} was not found", orderNumberSerieId));
            }

            pipeline.Execute(orderNumberSerie);

            return Ok();
        }
    }
}
