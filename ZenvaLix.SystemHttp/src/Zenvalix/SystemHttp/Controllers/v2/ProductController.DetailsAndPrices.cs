/*
 * Serves two product endpoints: a cacheable JSON list built from product definitions for the
 * current culture, and unit prices for one product keyed by price group. Get checks
 * If-Modified-Since against GetLastModifiedDate before querying anything. GetPrices limits prices
 * to the caller's price groups and maps a missing group to 403.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Exceptions;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [RoutePrefix("Zenvalixapi/v2/products")]
    [IsAuthenticated]
    [EnsureUserCulture]
    public partial class ProductController : ApiController
    {
        [Route("{productGuid}/{cultureCode?}", Name = "GetProductDetails")]
        public async Task<IHttpActionResult> Get(Guid productGuid, string cultureCode = "")
        {
            var productLastModifiedDate = GetLastModifiedDate();
            // The header's clock time is relabelled as UTC without conversion, so a value equal to
            // or later than the last-modified time returns 304 and skips the query.
            if (Request.Headers.IfModifiedSince.HasValue && DateTime.Compare(DateTime.SpecifyKind(Request.Headers.IfModifiedSince.Value.DateTime, DateTimeKind.Utc), productLastModifiedDate) >= 0)
            {
                return ResponseMessage(Request.CreateResponse( HttpStatusCode.NotModified ));
            }

            // Typed dynamic so AddPropertiesForDefinition's overload is chosen at runtime.
            dynamic item = new List<object>();
            var results = ProductDefinitionsQuery.Execute(new ProductDefinitionsAndDefinitionFieldsQueryArgs
            {
                CultureCode = LocalizationContext.CurrentCultureCode
            });
            foreach (var definition in results.Items)
            {
                AddPropertiesForDefinition(item, definition);
            }

            // Executing the JSON result yields the HttpResponseMessage, so its headers can be
            // changed before it is returned.
            HttpResponseMessage response = await Json(item, ViewHelpers.CamelCase ).ExecuteAsync(CancellationToken.None);

            response.Headers.CacheControl = new CacheControlHeaderValue {Public = true};
            // Gives clients the value they send back as If-Modified-Since on later requests.
            response.Content.Headers.LastModified = new DateTimeOffset(productLastModifiedDate);

            return new ResponseMessageResult(response);
        }

        public async Task<IHttpActionResult> GetPrices(Guid productGuid, int minimumQuantity)
        {
            try
            {
                var priceGroups = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();

                // An empty list throws here, and the catch below turns it into 403 Forbidden.
                if (!priceGroups.Any())
                {
                    throw new UnauthorizedException("Current user has no access to any price groups.");
                }

                var prices = ProductsUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs
                {
                    ProductGuids = new List<Guid> { productGuid },
                    PriceGroupGuids = priceGroups,
                    MinimumQuantity = minimumQuantity
                }).Items;

                var result = new Dictionary<string, object>();
                foreach (var price in prices)
                {
                    // Entries are keyed by group name, so a later row with the same name
                    // overwrites an earlier one.
                    result[price.PriceGroupName] = new { UnitPrice = price.UnitPrice, PriceGroupGuid = price.PriceGroupGuid, MinimumQuantity = price.MinimumQuantity };
                }

                var response = await Json(result, ViewHelpers.CamelCase ).ExecuteAsync(CancellationToken.None);
                // Counts query rows, not dictionary entries. For example, three rows with two
                // sharing a name give two entries and a header of 3.
                response.Headers.Add("X-total-count", prices.Count.ToString());

                return new ResponseMessageResult(response);
            }
            catch (UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, ex.Message));
            }
        }
    }
}
