/*
 * Exposes delete endpoints for order settings (shipping methods, payment methods, countries,
 * currencies and order number series), restricted to authenticated users in the settings role.
 * Every action follows the same sequence. It resolves the pipeline registered under the matching
 * Delete name and loads the entity by the route id. It returns 400 with a not-found message when
 * the lookup yields null; otherwise it executes the pipeline and returns 200 with no body. Nothing
 * is shared between actions, and each request resolves its own pipeline.
 */
using System.Web;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using System.Net.Http;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.Pipelines;

namespace ZenvaLix.SystemHttp.Controllers
{
  [RoutePrefix("Zenvalixapi/Settings/Orders")]
  [IsAuthenticated, IsInRole(typeof(SettingsRole))]
  public class ZenvalixSettingsOrderDeleteController : ApiController
  {
    /// <summary>
    /// Route example: Zenvalixapi/Settings/Orders/ShippingMethod/7/delete binds 7 to
    /// shippingMethodId.
    /// </summary>
    [Route("ShippingMethod/{shippingMethodId}/delete")]
    public IHttpActionResult DeleteShippingMethod(int shippingMethodId)
    {
      var deleteShippingMethodPipeline = ObjectFactory.Instance.Resolve<IPipeline<ShippingMethod>>("DeleteShippingMethod");
      var shippingMethodToDelete = ShippingMethod.Get(shippingMethodId);
      // A missing entity is reported as 400 Bad Request rather than 404, and in that case the
      // pipeline is never run.
      if (shippingMethodToDelete == null)
      {
        return BadRequest($"Shipping Method with id {shippingMethodId} was not found");
      }

      deleteShippingMethodPipeline.Execute(shippingMethodToDelete);

      return Ok();
    }

    [Route("PaymentMethod/{paymentMethodId}/delete")]
    public IHttpActionResult DeletePaymentMethod(int paymentMethodId)
    {
      var deleteShippingMethodPipeline = ObjectFactory.Instance.Resolve<IPipeline<PaymentMethod>>("DeletePaymentMethod");
      var paymentMethodToDelete = PaymentMethod.Get(paymentMethodId);
      if (paymentMethodToDelete == null)
      {
        return BadRequest($"Payment Method with id {paymentMethodId} was not found");
      }

      deleteShippingMethodPipeline.Execute(paymentMethodToDelete);

      return Ok();
    }

    [Route("Country/{countryId}/delete")]
    public IHttpActionResult DeleteCountry(int countryId)
    {
      var deleteCountryPipeline = ObjectFactory.Instance.Resolve<IPipeline<Country>>("DeleteCountry");
      var countryToDelete = Country.Get(countryId);
      if (countryToDelete == null)
      {
        return BadRequest($"Country with id {countryId} was not found");
      }

      deleteCountryPipeline.Execute(countryToDelete);

      return Ok();
    }

    [Route("Currency/{currencyId}/delete")]
    public IHttpActionResult DeleteCurrency(int currencyId)
    {
      var deleteCurrencyPipeline = ObjectFactory.Instance.Resolve<IPipeline<Currency>>("DeleteCurrency");
      var currencyToDelete = Currency.Get(currencyId);
      if (currencyToDelete == null)
      {
        return BadRequest($"Currency with id {currencyId} was not found");
      }

      deleteCurrencyPipeline.Execute(currencyToDelete);

      return Ok();
    }

    /// <summary>
    /// The "OrderNumber" route segment maps to OrderNumberSerie entities, so the URL segment and
    /// the entity name differ.
    /// </summary>
    [Route("OrderNumber/{orderNumberSerieId}/delete")]
    public IHttpActionResult DeleteOrderNumberSerie(int orderNumberSerieId)
    {
      var deleteOrderNumberSeriePipeline = ObjectFactory.Instance.Resolve<IPipeline<OrderNumberSerie>>("DeleteOrderNumberSerie");
      var orderNumberSerieToDelete = OrderNumberSerie.Get(orderNumberSerieId);
      if (orderNumberSerieToDelete == null)
      {
        return BadRequest($"Order Number Serie with id {orderNumberSerieId} was not found");
      }

      deleteOrderNumberSeriePipeline.Execute(orderNumberSerieToDelete);

      return Ok();
    }
  }
}
