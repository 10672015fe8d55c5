using System.Linq;
using System.Web.Http;
using Zenvalix.EntitiesV2;
using Zenvalix.Infrastructure;
using Zenvalix.SystemHttp.Attributes;

namespace Zenvalix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/product-relation-types")]
    public class ZenvalixProductRelationTypesController : ApiController
    {
        public IRepository<ProductRelationType> ProductRelationTypeRepository => ObjectFactory.Instance.Resolve<IRepository<ProductRelationType>>();

        [HttpGet()]
        [Route("")]
        public IHttpActionResult Index()
        {
            // Includes every relation type, ordered by name so the admin list appears
            // alphabetical.
            var relationTypes = ProductRelationTypeRepository.Select().OrderBy(rt => rt.Name).Select(rt => new
            {
                id = rt.Guid,
                name = rt.Name,
                description = rt.Description
            });

            return Json(relationTypes);
        }
    }
}
