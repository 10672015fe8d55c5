/*
 * Exposes one authenticated GET endpoint that lists product catalogs for the caller's store.
 * Query-string values bind into a CatalogsRequest, which AutoMapper maps to the domain
 * CatalogsInput. That input is then stamped with the store identifiers from the token claims and
 * passed to the catalog service, and the output is mapped back into a CatalogsViewModel.
 */
namespace ZenvaLix.Headless.API.Controllers.V1
{
    using AutoMapper;
    using NSwag.Annotations;
    using System;
    using System.Net;
    using System.Threading;
    using System.Web.Http;
    using ZenvaLix.Headless.API.Models.V1;
    using ZenvaLix.Headless.API.Models.V1.Request;
    using ZenvaLix.Headless.API.Models.V1.ViewModels;
    using ZenvaLix.Headless.Application.Services;
    using ZenvaLix.Headless.Authentication;
    using ZenvaLix.Headless.Mvc.ModelBinders;
    using ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder;
    using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Logging;

    [RoutePrefix("api/v1/catalogs")]
    public class HeadlessCatalogController : BaseController
    {
        private readonly ICatalogService _catalogService;
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Dependencies are resolved from the global ObjectFactory container, so they must be
        /// registered there before the controller is built.
        /// </summary>
        public HeadlessCatalogController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _catalogService = ObjectFactory.Instance.Resolve<ICatalogService>();
        }

        [HttpGet]
        [Route("")]
        [Authorize]
        [OpenApiOperation("getCatalogs", "Get Catalogs", "Gets the available product catalogs for a specific Price Group, ensure to set allowed Price Group on the Catalog")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CatalogsViewModel), 
            Description = "Successfully retrieved the list of product catalogs. Note that the result may be paged.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel), 
            Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), 
            Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetCatalogs([OpenApiIgnore][FromClaim(Name = "clientId")] Guid storeId
            , [OpenApiIgnore][FromClaim(Name = "legacyStoreId")] int legacyStoreId, [FromUri] CatalogsRequest request, CancellationToken token)
        {
            try
            {
                // A null request is rejected with 400 before any mapping is attempted.
                if (request == null)
                {
                    return BadRequest<string>("The request cannot be empty.");
                }

                var catalogsInput = _mapper.Map<Headless.Domain.CatalogsInput>(request);
                // The store identifiers are assigned after Map because Map creates the input
                // object, and setting them here means the claim values replace anything the
                // mapping produced.
                catalogsInput.StoreId = storeId;
                catalogsInput.LegacyStoreId = legacyStoreId;
                var catalogsOutput = _catalogService.Get(catalogsInput, token);
                var catalogsViewModel = _mapper.Map<CatalogsViewModel>(catalogsOutput);

                return Ok(catalogsViewModel);
            }
            catch (Exception ex)
            {
                // Nothing but the null request is answered with 400; service and mapping errors
                // all end here as a bare 500, with the detail kept only in the log.
                _loggingService.Error<HeadlessCatalogController>(ex, "Error happened while getting catalogs, {message}", ex.Message);
                return InternalServerError();
            }
        }
    }
}
