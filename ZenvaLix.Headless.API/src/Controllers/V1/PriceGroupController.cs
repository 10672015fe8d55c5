/*
 * Serves GET api/v1/price-groups for authorized callers. After checking for a null query model, it
 * maps the request to a PriceGroupsInput and stamps it with the store GUID and the integer legacy
 * store id, which are bound from the clientId and legacyStoreId claims. It then hands the input,
 * with the cancellation token, to the price group service. The output is mapped to a
 * PriceGroupsViewModel and returned as 200. Any exception on the way is logged and becomes a 500,
 * and no service failure is turned into a 400.
 */
using System;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using NSwag.Annotations;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    [RoutePrefix("api/v1/price-groups")]
    public class PriceGroupController : BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IPriceGroupService _priceGroupService;

        /// <summary>
        /// Mapper, logger and service come from the ObjectFactory locator, so the controller needs
        /// only its parameterless constructor.
        /// </summary>
        public PriceGroupController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _priceGroupService = ObjectFactory.Instance.Resolve<IPriceGroupService>();
        }

        [ZenvaLix.Headless.Authentication.Authorize]
        [HttpGet]
        [Route("")]
        [OpenApiOperation("getPriceGroups", "Get Price Groups", "Get the available price groups")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, typeof(PriceGroupsViewModel), Description = "Successfully retrieved the list of price groups. Note that the result might be paged.")]
        [SwaggerResponse(System.Net.HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(System.Net.HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(System.Net.HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetPriceGroups([OpenApiIgnore, FromClaim(Name = "clientId")] Guid storeId, [OpenApiIgnore, FromClaim(Name = "legacyStoreId")] int legacyStoreId, [FromUri] PriceGroupsRequest request,CancellationToken token)
        {
            try
            {
                // A null request model gets a 400 before any mapping or service call.
                if (request == null)
                {
                    return BadRequest("The request cannot be empty.");
                }

                var priceGroupsInput = _mapper.Map<PriceGroupsInput>(request);
                // Both store ids come from claims, not from the query, and are assigned after
                // mapping, so they override any value the mapper set.
                priceGroupsInput.StoreId = storeId;
                priceGroupsInput.LegacyStoreId = legacyStoreId;

                var priceGroupsOutput = _priceGroupService.Get(priceGroupsInput, token);

                var viewModel = _mapper.Map<PriceGroupsViewModel>(priceGroupsOutput);

                return Ok(viewModel);
            }
            catch (Exception ex)
            {
                _loggingService.Error<PriceGroupController>(ex, "Error happened while getting price groups, {message}", ex.Message);

                return InternalServerError();
            }
        }
    }
}
