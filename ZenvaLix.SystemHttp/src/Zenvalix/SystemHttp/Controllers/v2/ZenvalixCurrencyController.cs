/*
 * Serves a paged, optionally filtered list of currencies over HTTP GET, behind authentication and
 * user-culture filters. It checks the paging input, asks the resolved currency service for a page,
 * verifies the current user may access the returned currencies, and writes them as camel-cased
 * JSON with the service's total count in a response header.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using ZenvaLix.Api;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Exceptions;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.Transactions.Currencies;
using ZenvaLix.Transactions.Currencies.Models;

#endregion

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/currencies")]
    public class ZenvalixCurrencyController : ZenvalixApiBaseController
    {
        /// <summary>
        /// The instance is resolved from the object factory on every property access, not cached in
        /// a field.
        /// </summary>
        public ICurrencyService CurrencyService => ObjectFactory.Instance.Resolve<ICurrencyService>();
        /// <summary>
        /// Gets currencies
        /// </summary>
        [HttpGet]
        [Route("")]
        public async Task<IHttpActionResult> GetAll([FromUri] int limit = 30, [FromUri] int startAt = 0, [FromUri] string searchTerm = null)
        {
            // The paging checks run before any service call, so limit 0 or startAt -1 returns 400
            // immediately.
            if (limit <= 0)
            {
                return BadRequest("`Limit` has to be greater or equals to 1");
            }

            if (startAt < 0)
            {
                return BadRequest("`startAt` has to be greater or equals to 0");
            }
            
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var request = new GetAllCurrenciesRequest(limit, searchTerm, startAt);
                GetAllCurrenciesResponse response = CurrencyService.GetAll(request);

                // Access is checked on the page the service actually returned, after the query.
                if (!SecurityService.UserCanAccess(response.Currencies))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to access currencies.");
                }

                // The JSON result is executed eagerly to get its response message, because a
                // custom header can only be added to that message.
                var result = await Json(MapToCurrencies(response.Currencies), ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // The header carries TotalCount from the service, kept separate from the page
                // length so clients can page.
                result.Headers.Add("X-total-count", response.TotalCount.ToString());
                
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }

        /// <summary>
        /// Keeps only Guid, Name and the ISO code, and materialises the projection into a list.
        /// </summary>
        private static IReadOnlyCollection<GetCurrencyResponse> MapToCurrencies(IReadOnlyCollection<EntitiesV2.Currency> currencies)
        {
            return currencies.Select(x => new GetCurrencyResponse() { Guid = x.Guid, Name = x.Name, CurrencyIsoCode = x.ISOCode }).ToList();
        }
    }
}
