/*
 * Returns the currencies as a JSON array of objects, each with id set to the currency's Guid and
 * name set to its ISO code, read through a repository resolved from the container on each request.
 */
using System.Linq;
using System.Web.Http;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/currencies")]
    public class ZenvalixCurrenciesController : ApiController
    {
        [HttpGet]
        [Route("")]
        public IHttpActionResult Index()
        {
            var currencyRepository = ObjectFactory.Instance.Resolve<ZenvaLix.EntitiesV2.IRepository<ZenvaLix.EntitiesV2.Currency>>();

            // Lists only currencies not flagged Deleted, sending the ISO code as the display name.
            var currencies = currencyRepository.Select(x => !x.Deleted).Select(x => new { id = x.Guid, name = x.ISOCode }).ToList();
            // The list is materialized before Json serializes it.
            return Json(currencies);
        }
    }
}
