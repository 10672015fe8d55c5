/*
 * Returns every currency not flagged Deleted as a JSON list, each item reduced to its guid and ISO
 * code.
 */
using System.Linq;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("zenvalixapi/v2/currencies")]
    public class CurrenciesController : ApiController
    {
        [HttpGet]
        [Route("")]
        public IHttpActionResult Index()
        {
            var currencyRepository = (ObjectFactory.Instance.Resolve<IRepository<Currency>>());
            IQueryable<Currency> nonDeletedItems =
                currencyRepository.Select(
                    x => x.Deleted == false);
            // The anonymous type's property names become the JSON field names "guid" and
            // "ISOCode".
            return (Json(nonDeletedItems.Select(x => new { guid = x.Guid, ISOCode = x.ISOCode }).ToList()));
        }
    }
}
