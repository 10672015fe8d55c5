/*
 * Exposes HTTP endpoints for a store's API access settings and its redirect URLs: read and patch
 * the access data, list redirect URLs a page at a time, create one, and delete many, plus static
 * definition metadata for both kinds of record. Each action that takes a culture code checks it
 * first and returns 400 on failure before any service is touched. The remaining work runs inside
 * the base class's TranslatingExceptionToHttpStatus wrappers. Data is fetched or changed through
 * the settings service, and mapper classes turn the result into dictionaries serialized as
 * camel-case JSON. Services, the store repository and the store validator are resolved from the
 * object factory each time their properties are read.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Marketing.Models;
using ZenvaLix.Mappers;
using ZenvaLix.Search;
using ZenvaLix.Services;
using ZenvaLix.Services.Models;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using Newtonsoft.Json.Linq;
using ZenvaLix.Settings.Models;
using ZenvaLix.SystemHttp.Mappers;
using Definition = ZenvaLix.SystemHttp.Models.Definition;

namespace ZenvaLix.SystemHttp.Controllers.v2.Settings
{
    /// <summary>
    /// Every route requires an authenticated caller and applies the user culture attribute; all
    /// paths sit under the v2 settings prefix.
    /// </summary>
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/settings")]
    public class ZenvalixSettingsController : ZenvalixApiBaseController
    {
        [Route("api-access/{storeGuid:guid}/{cultureCode}")]
        [HttpGet]
        public async Task<IHttpActionResult> GetApiAccessInformation([FromUri] Guid storeGuid, [FromUri] string cultureCode)
        {
            // The parsed culture is only used as a gate here; an unknown code yields 400 without
            // calling the service.
            if (!cultureCode.TryParseCultureInfo(out var cultureInfo))
            {
                return BadRequest($"'Culture code': {cultureCode} is invalid.");
            }
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var getApiAccessRequest = new GetApiAccessRequest
                {
                    ProductCatalogGroupGuid = storeGuid
                };
                // The store GUID from the route becomes the product catalog group GUID of the
                // request.
                var getApiAccessResponse = SettingsService.GetApiAccesInformation(getApiAccessRequest);
                var mapper = new ApiAccessDataMapper();
                IDictionary<string, object> propertiesToSerialize = new Dictionary<string, object>();

                // Meta entries are added first, then properties; each call's return value replaces
                // the dictionary, so the mapper's returned instance is the one serialized.
                propertiesToSerialize = mapper.AddMeta(propertiesToSerialize, getApiAccessResponse, "clientSecret");
                propertiesToSerialize = mapper.AddProperties(propertiesToSerialize, getApiAccessResponse);
                // Executing the JSON result yields the raw response message, which is wrapped so
                // it can be returned from the async wrapper; serialization uses
                // CancellationToken.None, so it is not tied to request cancellation.
                return new ResponseMessageResult(
                    await Json(propertiesToSerialize, ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });

        }

        /// <summary>
        /// Partial update: the body is a free-form map of property names to JSON values.
        /// </summary>
        [HttpPatch]
        [Route("api-access/{storeGuid:guid}/{cultureCode}")]
        public IHttpActionResult UpdateApiAccess([FromUri] Guid storeGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
        {
            if (!cultureCode.TryParseCultureInfo(out var cultureInfo))
            {
                return BadRequest("CultureCode does not match any known culture.");
            }
            return TranslatingExceptionToHttpStatus(() =>
            {
                var recievedProperties = request.Keys.ToArray();
                // Looks up the store by GUID; no match gives null, which is turned into a
                // NotFoundException below.
                var currentEntity = ProductCatalogGroupRepository.Select(x => x.Guid == storeGuid).FirstOrDefault();

                // Validation runs before the update, on the entity as loaded.
                if (currentEntity == null)
                {
                    throw new NotFoundException($"Store {storeGuid} could not be found");
                }
                // Validates the stored entity, not the incoming values, producing errors keyed by
                // property name.
                var errors = ValidateBuiltInProperties(currentEntity, cultureCode);
                // Only errors on properties the caller is sending block the update, compared
                // case-insensitively: if errors hold "Name" and the body has "name", it throws; if
                // the body only sends other keys, the update proceeds despite those errors.
                if (errors.Keys.Intersect(recievedProperties, StringComparer.OrdinalIgnoreCase).Any())
                {
                    // Thrown before the update, so a rejected request changes nothing.
                    throw new DetailedValidationException(errors);
                }

                // The raw JSON map is passed on unchanged, so which keys are applied is decided by
                // the service.
                var updateApiAccessRequest = new UpdateApiAccessRequest(storeGuid, request);
                SettingsService.Update(updateApiAccessRequest);

                return Ok();
            });
        }

        [Route("api-access/redirectUrls/{storeGuid:guid}/{cultureCode}")]
        [HttpGet]
        public async Task<IHttpActionResult> GetRedirectUrls([FromUri] Guid storeGuid, [FromUri] string cultureCode, [FromUri] int limit = 30, [FromUri] int startAt = 0)
        {
            if (!cultureCode.TryParseCultureInfo(out var cultureInfo))
            {
                return BadRequest($"'Culture code': {cultureCode} is invalid.");
            }
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var getRedirectUrlsRequest = new GetRedirectUrlsRequest
                {
                    ProductCatalogGroupGuid = storeGuid,
                    Limit = limit,
                    StartAt = startAt
                };
                var getRedirectUrlsResponse = SettingsService.GetRedirectUrls(getRedirectUrlsRequest);
                var mapper = new RedirectUrlDataMapper();
                var response = new List<IDictionary<string, object>>();
                // Each redirect URL is mapped into its own fresh dictionary, meta first, then
                // properties, giving one JSON object per record.
                foreach (var redirectUrl in getRedirectUrlsResponse.RedirectUrls)
                {
                    IDictionary<string, object> redirectUrlRepresentation = new Dictionary<string, object>();
                    redirectUrlRepresentation = mapper.AddMeta(redirectUrlRepresentation, redirectUrl, "redirectUrl");
                    redirectUrlRepresentation = mapper.AddProperties(redirectUrlRepresentation, redirectUrl);
                    response.Add(redirectUrlRepresentation);
                }
                var message = await Json(response, ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // Total count comes from the service and reflects all records, while the result
                // count is the number of objects on this page; for example, 30 returned out of 75
                // gives X-total-count 75 and X-result-count 30.
                message.Headers.Add("X-total-count", getRedirectUrlsResponse.TotalCount.ToString());
                message.Headers.Add("X-result-count", response.Count.ToString());
                return new ResponseMessageResult(message);
            });
        }

        /// <summary>
        /// Bulk delete takes the GUID list from the request body, not the route.
        /// </summary>
        [HttpDelete]
        [Route("api-access/redirectUrls")]
        public IHttpActionResult DeleteManyRedirectUrls([FromBody] IReadOnlyCollection<Guid> guids)
        {
            // A body that is missing or fails to bind arrives as null and is rejected with 400; an
            // empty collection still goes to the service.
            if (guids == null)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "guids"));
            }
        
            return TranslatingExceptionToHttpStatus(() =>
            {
                var deleteRedirectUrlResponse = SettingsService.DeleteRedirectUrl(new DeleteRedirectUrlRequest
                {
                    Guids = guids
                });
                var results = deleteRedirectUrlResponse.ResultTuple;

                var operationResponseResult = new List<OperationResponse>();

                // Successes are listed first, each with its GUID and a fixed message, so the
                // output order follows status, not input order.
                operationResponseResult.AddRange(results.Where(h => h.Item1 == OperationResponseStatusCode.Success).Select(h => OperationResponseMapper.MapTo(h.Item2, "Redirect Url successfully deleted.", OperationResponseStatusCode.Success)));
                // Failures carry Guid.Empty plus the service's message and status code; for three
                // GUIDs with one failure, the result is two success entries followed by one
                // failure entry.
                operationResponseResult.AddRange(results.Where(t => t.Item1 != OperationResponseStatusCode.Success).Select(t => OperationResponseMapper.MapTo(Guid.Empty, t.Item3, t.Item1)));

                return Json(operationResponseResult, ViewHelpers.CamelCase);
            });
        }

        [Route("api-access/redirectUrl/{storeGuid:Guid}/{cultureCode}")]
        [HttpPost]
        public IHttpActionResult CreateRedirectUrl([FromUri] Guid storeGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
        {
            if (!cultureCode.TryParseCultureInfo(out var cultureInfo))
            {
                return BadRequest($"'Culture code': {cultureCode} is invalid.");
            }
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Store GUID and the raw body are handed to the service as they are; the action
                // returns 200 with no content once the call returns without an exception.
                SettingsService.CreateRedirectUrl(new CreateRedirectUrlRequest
                {
                    StoreGuid = storeGuid,
                    Body = request
                });
                
                return Ok();
            });
        }

        /// <summary>
        /// Returns a single fixed definition without calling any service.
        /// </summary>
        [Route("api-access/definitions")]
        [HttpGet]
        public IHttpActionResult Definitions()
        {
            return Json(new List<Definition>
            {
                new Definition
                {
                    // This GUID and name must match those used in FullDefinitions so the short and
                    // full definition lists describe the same definition.
                    Guid = new Guid("A7DEA0DD-9E36-4324-BD88-92B8832BFDFE"),
                    Name = "Api Access Definition",
                }
            });
        }

        [Route("api-access/definitions/full")]
        [HttpGet]
        public async Task<IHttpActionResult> FullDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var propertiesToSerialize = new List<object>();
                // The query result is built in memory with one item rather than loaded, and the
                // meta mapper expands it into the full definition.
                var definitionsAndDefinitionFields = new EntityDefinitionsAndDefinitionFieldsQueryResult
                {
                    Items =
                    {
                        new EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                        {
                            DefinitionName = "Api Access Definition",
                            DefinitionGuid = new Guid("A7DEA0DD-9E36-4324-BD88-92B8832BFDFE"),
                        }
                    }
                };

                var metaDefinition = new ApiAccessMetaMapper().MapDefinitions(definitionsAndDefinitionFields);
                propertiesToSerialize.AddRange(metaDefinition);

                var message = await Json(propertiesToSerialize, ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // The content is built from constants in this action, so the response is marked
                // publicly cacheable.
                message.Headers.CacheControl = new CacheControlHeaderValue { Public = true };

                return new ResponseMessageResult(message);
            });
        }

        /// <summary>
        /// Redirect URL counterpart of Definitions, with its own fixed GUID and name.
        /// </summary>
        [Route("api-access/redirectUrls/definitions")]
        [HttpGet]
        public IHttpActionResult RedirectUrlDefinitions()
        {
            return Json(new List<Definition>
            {
                new Definition
                {
                    Guid = new Guid("39D72C45-64EB-452B-9D57-529BA258B4DF"),
                    Name = "Redirect Url Definition",
                }
            });
        }

        [Route("api-access/redirectUrls/definitions/full")]
        [HttpGet]
        public async Task<IHttpActionResult> RedirectUrlFullDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var propertiesToSerialize = new List<object>();
                var definitionsAndDefinitionFields = new EntityDefinitionsAndDefinitionFieldsQueryResult
                {
                    Items =
                    {
                        new EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                        {
                            // Name and GUID must match RedirectUrlDefinitions above.
                            DefinitionName = "Redirect Url Definition",
                            DefinitionGuid = new Guid("39D72C45-64EB-452B-9D57-529BA258B4DF"),
                        }
                    }
                };

                // Uses the redirect URL meta mapper; otherwise the same flow as FullDefinitions.
                var metaDefinition = new RedirectUrlMetaMapper().MapDefinitions(definitionsAndDefinitionFields);
                propertiesToSerialize.AddRange(metaDefinition);

                var message = await Json(propertiesToSerialize, ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                message.Headers.CacheControl = new CacheControlHeaderValue { Public = true };

                return new ResponseMessageResult(message);
            });
        }

        /// <summary>
        /// Resolved through the service locator on every read rather than injected; each use in an
        /// action calls Resolve again.
        /// </summary>
        public ISettingsService SettingsService
        {
            get
            {
                return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ISettingsService>();
            }
        }

        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository
        {
            get
            {
                return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>();
            }
        }

        /// <summary>
        /// Validator for stores, used only by ValidateBuiltInProperties.
        /// </summary>
        public AbstractValidator<ProductCatalogGroup> StoreValidator
        {
            get
            {
                return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<AbstractValidator<ProductCatalogGroup>>();
            }
        }
        
        /// <summary>
        /// Virtual so subclasses can change how a store is validated; it returns property name to
        /// message lists, empty when valid.
        /// </summary>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(ProductCatalogGroup store, string cultureCode)
        {
            var validationResults = StoreValidator.Validate(store);
            return MapValidationErrors(cultureCode, validationResults);
        }

        protected virtual Dictionary<string, List<string>> MapValidationErrors(string cultureCode, FluentValidation.Results.ValidationResult result)
        {
            var errors = new Dictionary<string, List<string>>();

            // A valid result skips the loop and returns an empty dictionary, which lets
            // UpdateApiAccess pass its intersection check.
            if (!result.IsValid)
            {
                foreach (var row in result.Errors)
                {
                    // Each error row is added under its PropertyName, so several messages for one
                    // property end up under the same key.
                    errors.CollectForKey(row.PropertyName, row.ErrorMessage);
                }
            }
            return errors;
        }
    }
}
