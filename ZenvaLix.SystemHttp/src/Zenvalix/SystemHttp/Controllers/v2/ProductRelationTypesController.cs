/*
 * Exposes a GET endpoint that returns every product relation type as JSON, sorted by name and cut
 * down to its Guid, Name and Description. The repository is fetched from the object factory each
 * time the property is read.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using FluentValidation.Results;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Persistence;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/product-relation-types")]
    public class ProductRelationTypesController : ApiController
    {
        #region Fields

        public IRepository<ProductRelationType> ProductRelationTypeRepository { get { return ObjectFactory.Instance.Resolve<IRepository<ProductRelationType>>(); } }

        #endregion

        #region Functions
        [HttpGet]
        [Route("")]
        public IHttpActionResult Index()
        {
            // The anonymous projection keeps every other entity field out of the response.
            return Json(ProductRelationTypeRepository.Select().OrderBy(rt => rt.Name).Select(rt => new { rt.Guid, rt.Name, rt.Description }));
        }

        #endregion

    }
}
