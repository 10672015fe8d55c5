/*
 * Serves GET api/v1/countries, listing the countries the calling store can use, possibly paged
 * with a paging token. Query values are mapped by AutoMapper into a domain input, the store id
 * from the token's clientId claim is set on it after mapping, the country service runs the query,
 * and its output is mapped to the response view model. Three known service exceptions (bad page
 * size, unknown store, paging token not matching the query) become 400 responses with fixed
 * messages, and anything else is logged and returned as 500.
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
    using ZenvaLix.Headless.Application.Exceptions;
    using ZenvaLix.Headless.Application.Services;
    using ZenvaLix.Headless.Authentication;
    using ZenvaLix.Headless.Mvc.ModelBinders;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Logging;

    /// <summary>
    /// Lists the countries available to the calling store, paged by a token.
    /// </summary>
    [RoutePrefix("api/v1/countries")]
    public class HeadlessCountryController : BaseController
    {
        private readonly ICountryService _countryService;
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Dependencies come from the service locator once per controller instance, which is why
        /// Web API can build this controller through a parameterless constructor.
        /// </summary>
        public HeadlessCountryController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _countryService = ObjectFactory.Instance.Resolve<ICountryService>();
        }

        /// <summary>
        /// The clientId claim is bound as a string here, unlike the Guid binding in the other
        /// controllers, so the service receives the raw claim text.
        /// </summary>
        [HttpGet]
        [Route("")]
        [Authorize]
        [OpenApiOperation("getCountries", "Get Countries", "Get the countries available to the store")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CountriesViewModel), 
            Description = "An object containing the countries. Note that the result might be paged with a paging token")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel), 
            Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), 
            Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), 
            Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetCountries([OpenApiIgnore][FromClaim(Name = "clientId")] string storeId, [FromUri] CountriesRequest request, CancellationToken token)
        {
            try
            {
                // AfterMap runs after the profile's member mappings, so the claim's store id
                // overwrites anything the query string could map onto StoreId.
                var countriesInput = _mapper.Map<Headless.Domain.CountriesInput>(request,
                    options => options.AfterMap((_, s) => s.StoreId = storeId));
                var countriesOutput = _countryService.Get(countriesInput, token);
                var countriesViewModel = _mapper.Map<CountriesViewModel>(countriesOutput);

                return Ok(countriesViewModel);
            }
            catch (InvalidMaxItemsException ex)
            {
                _loggingService.Error<HeadlessCountryController>(ex, "Error happened while getting countries, {message}", ex.Message);
                // The upper bound 250 is written into this message rather than read from the
                // exception or the service, so a change to the service's limit needs this text
                // changed as well.
                return BadRequest<string>($"'Max Item' must be greater than '0' and must be less than or equal to '{250}'.");
            }
            catch (StoreNotFoundException ex)
            {
                _loggingService.Error<HeadlessCountryController>(ex, "Error happened while getting countries, {message}", ex.Message);
                // An unknown store is reported as 400, not 404, since the store comes from the
                // caller's token rather than from the URL.
                return BadRequest<string>("Store not found on the given context");
            }
            catch (InvalidPagingTokenException ex)
            {
                _loggingService.Error<HeadlessCountryController>(ex, "Error happened while getting countries, {message}", ex.Message);
                return BadRequest<string>("Paging token does not match with the current query");
            }
            catch (Exception ex)
            {
                // This handler must stay last: C# rejects a catch clause placed after one that
                // already catches its exception type, and every exception not handled above ends
                // here as a 500.
                _loggingService.Error<HeadlessCountryController>(ex, "Error happened while getting countries, {message}", ex.Message);
                return InternalServerError();
            }
        }
    }
}
