/*
 * Serves the authenticated GET on the price-groups route: the query string is bound into a request
 * model, mapped to a service input, given the store identifiers from the caller's token claims,
 * passed to the price group service, and the output is mapped back to a view model. The mapper,
 * logger and service come from the ObjectFactory container when the controller is built. Any
 * exception is logged and turned into a bare 500.
 */
using System;
using System.Net;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines;
using NSwag.Annotations;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    [RoutePrefix("api/v1/price-groups")]
    public class HeadlessPriceGroupController : BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IPriceGroupService _priceGroupService;

        /// <summary>
        /// The constructor takes no parameters, so it resolves its dependencies from the
        /// ObjectFactory container rather than receiving them as constructor arguments.
        /// </summary>
        public HeadlessPriceGroupController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _priceGroupService = ObjectFactory.Instance.Resolve<IPriceGroupService>();
        }

        /// <summary>
        /// storeId and legacyStoreId are bound from the clientId and legacyStoreId claims and
        /// hidden from the OpenAPI document, so callers cannot supply them; only request is read
        /// from the query string.
        /// </summary>
        [HttpGet]
        [Route("")]
        [Authorize]
        [OpenApiOperation("getPriceGroups", "Get Price Groups", "Get the available price groups")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(PriceGroupsViewModel), Description = "Successfully retrieved the list of price groups. Note that the result might be paged.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetPriceGroups([ClaimBinder.FromClaim(Name = "clientId")][OpenApiIgnore] Guid storeId, [ClaimBinder.FromClaim(Name = "legacyStoreId")][OpenApiIgnore] int legacyStoreId, [FromUri] PriceGroupsRequest request, CancellationToken token)
        {
            try
            {
                // If no request model was bound, the method returns 400 with this message before
                // any mapping or service call.
                if (request == null)
                {
                    return BadRequest("The request cannot be empty.");
                }

                var input = _mapper.Map<PriceGroupsInput>(request);
                // The claim values are assigned after mapping, so they replace whatever the mapper
                // put into these fields.
                input.StoreId = storeId;
                input.LegacyStoreId = legacyStoreId;
                // This call blocks the request thread; the cancellation token is handed on to the
                // service rather than checked here.
                PriceGroupsOutput priceGroupsOutput = _priceGroupService.Get(input, token);
                PriceGroupsViewModel priceGroups = _mapper.Map<PriceGroupsViewModel>(priceGroupsOutput);

                return Ok(priceGroups);
            }
            catch (Exception ex)
            {
                // Every exception lands here, including ones from mapping or cancellation. It is
                // logged with its message, and the client gets a 500 with no body while the
                // details stay in the log.
                _loggingService.Error<HeadlessPriceGroupController>(ex, "Error happened while getting price groups, {message}", ex.Message);

                return InternalServerError();
            }
        }
    }
}
