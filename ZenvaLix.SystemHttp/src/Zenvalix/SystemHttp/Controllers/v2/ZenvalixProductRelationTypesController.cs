/*
 * Returns all product relation types, sorted by name, as a JSON array of id (the Guid), name and
 * description.
 */
using System.Linq;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/product-relation-types")]
    public class ZenvalixProductRelationTypesController : ApiController
    {
        /// <summary>
        /// Resolved from the container on every access instead of being stored in a field.
        /// </summary>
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

            // No ToList is called here, so the query runs only when the result is serialized.
            return Json(relationTypes);
        }
    }
}
