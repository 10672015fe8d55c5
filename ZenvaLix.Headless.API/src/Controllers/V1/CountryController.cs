/*
 * Serves an authenticated GET endpoint that returns the countries available to the calling store.
 * The store id comes from the caller's "clientId" claim, not from the query string. AutoMapper
 * turns the query model into a service input, and the store id is stamped onto that input after
 * mapping. The service result is then mapped to the response view model. Every failure is logged
 * first; three known service exceptions become 400 responses with fixed messages, and anything
 * else becomes a bare 500.
 */
using System;
using System.Net;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using NSwag.Annotations;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
using FromClaimAttribute = ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder.FromClaimAttribute;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    [RoutePrefix("api/v1/countries")]
    public class CountryController : BaseController
    {
        private readonly ICountryService _countryService;
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Dependencies are resolved from the global ObjectFactory container in a parameterless
        /// constructor rather than being passed in, so each controller instance pulls its own
        /// mapper, logger and service.
        /// </summary>
        public CountryController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _countryService = ObjectFactory.Instance.Resolve<ICountryService>();
        }

        [HttpGet]
        [Route("")]
        [Authorize]
        [OpenApiOperation("getCountries", "Get Countries", "Get the countries available to the store")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CountriesViewModel), Description = "An object containing the countries. Note that the result might be paged with a paging token")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetCountries(
            [OpenApiIgnore][FromClaim(Name = "clientId")]string storeId, 
            [FromUri] CountriesRequest request, 
            CancellationToken token)
        {
            try
            {
                var countriesInput = _mapper.Map<CountriesInput>(request, options =>
                {
                    // AfterMap runs after the property mapping, so the claim-derived store id
                    // overwrites any StoreId the mapping may have produced from the request. A
                    // client therefore cannot query another store by putting a store id in the
                    // query.
                    options.AfterMap((_, s) => s.StoreId = storeId);
                });
                // The request's cancellation token is passed down, so the service can stop work
                // when the client disconnects.
                var result = _countryService.Get(countriesInput, token);
                var mapped = _mapper.Map<CountriesViewModel>(result);

                return Ok(mapped);
            }
            catch (InvalidMaxItemsException e)
            {
                _loggingService.Error<CountryController>(e, "Error happened while getting countries, {message}", e.Message);
                // The range in this message only describes the rule; this controller does no range
                // check itself and only translates the service's exception into a 400.
                return BadRequest("'Max Item' must be greater than '0' and must be less than or equal to '250'.");
            }
            catch (StoreNotFoundException e)
            {
                _loggingService.Error<CountryController>(e, "Error happened while getting countries, {message}", e.Message);
                return BadRequest("Store not found on the given context");
            }
            catch (InvalidPagingTokenException e)
            {
                _loggingService.Error<CountryController>(e, "Error happened while getting countries, {message}", e.Message);
                return BadRequest("Paging token does not match with the current query");
            }
            catch (Exception e)
            {
                // Because this catch-all comes last, the three specific handlers above take
                // precedence. Any other exception, including a cancellation exception if the
                // service throws one, ends up as a 500 with no details in the body.
                _loggingService.Error<CountryController>(e, "Error happened while getting countries, {message}", e.Message);
                return InternalServerError();
            }
        }
    }
}
