/*
 * Serves the promotion endpoints of the v2 API: promotion definitions, promotions, their criteria,
 * promo codes and discounts. Most actions pass their body to the base controller's
 * TranslatingExceptionToHttpStatus, so a failure is signalled by throwing, for example
 * NotFoundException, UnauthorizedException or ValidationException. A typical action first loads
 * the promotion and checks the current user's access through SecurityService, then loads the child
 * criterion or discount and makes sure it belongs to that promotion. Only then does it change or
 * read data. Criteria and discounts are read and written through adapters picked by entity type.
 * Each repository, query and pipeline is resolved again from ObjectFactory or PipelineFactory
 * every time its property is read.
 */
namespace ZenvaLix.SystemHttp.Controllers.v2
{
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Transactions;
    using System.Web.Http;
    using System.Web.Http.Results;
    using ZenvaLix.Catalog;
    using ZenvaLix.Catalog.Impl;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.EntitiesV2.Definitions;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Extensions;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Infrastructure.Runtime;
    using ZenvaLix.Marketing;
    using ZenvaLix.Marketing.Awards;
    using ZenvaLix.Marketing.Awards.AwardResolvers;
    using ZenvaLix.Marketing.Models;
    using ZenvaLix.Marketing.SpecificServices;
    using ZenvaLix.Marketing.Targets;
    using ZenvaLix.Pipelines;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Default;
    using ZenvaLix.Security.Marketing;
    using ZenvaLix.SystemHttp.Attributes;
    using ZenvaLix.SystemHttp.Helpers;
    using ZenvaLix.SystemHttp.Infrastructure.Adapters;
    using ZenvaLix.SystemHttp.Mappers;
    using ZenvaLix.SystemHttp.Models;
    using ZenvaLix.SystemHttp.Validators;
    using CreatePromotionRequest = ZenvaLix.SystemHttp.Models.CreatePromotionRequest;
    using Definition = ZenvaLix.SystemHttp.Models.Definition;
    using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

    /// <summary>
    /// Routes are declared per action under the "Zenvalixapi/v2/promotions" prefix. The class
    /// attributes require an authenticated user and set the user's culture before any action runs.
    /// </summary>
    [IsAuthenticated, EnsureUserCulture, System.Web.Http.RoutePrefix("Zenvalixapi/v2/promotions")]
    public class ZenvalixPromotionController : ZenvalixApiBaseController
    {
        /// <summary>
        /// Campaign item definitions.
        /// </summary>
        /// <returns>All campaign item definitions</returns>
        [System.Web.Http.Route("definitions"), System.Web.Http.HttpGet]
        public IHttpActionResult Definitions()
        {
            // The definition type is matched by its display name "Campaign Item Definitions", so
            // renaming that definition type in the data changes what this endpoint returns.
            var definitions = DefinitionsForTypeQuery.Execute(new DefinitionsForTypeQueryArgs
            {
                Type = "Campaign Item Definitions"
            }).Items;

            // Only the name and Guid of each definition are sent. Fields are left out here and
            // served by the "definitions/full" endpoint.
            var res = definitions.Select(x => new Definition
            {
                Name = x.Name,
                Guid = x.Guid
            });

            // Unlike most actions here, this one serialises without the camel-case settings, so
            // the keys keep the casing of the model's property names.
            return Json(res);
        }

        /// <summary>
        /// Promotion definitions with all fields.
        /// </summary>
        /// <returns>All promotion definitions with all fields</returns>
        [System.Web.Http.Route("definitions/full"), System.Web.Http.HttpGet]
        public async Task<IHttpActionResult> FullDefinitions()
        {
            // The list is typed as object so the serialiser writes each mapped definition by its
            // runtime type.
            var metaFields = new List<object>();
            
            // Field names and labels are requested in the current localization culture, not in a
            // culture taken from the route.
            var queryResult = DefinitionsQuery.Execute(new EntityDefinitionsAndDefinitionFieldsQueryArgs
            {
                CultureCode = LocalizationContext.CurrentCultureCode,
                DefinitionTypeName = "Campaign Item Definitions"
            });

            // PromotionMetaMapper turns the query result into one dictionary per definition, with
            // each dictionary keyed by field.
            IList<Dictionary<string, DefinitionField>> fields = new PromotionMetaMapper().MapDefinitions(queryResult);

            metaFields.AddRange(fields);

            // The response is serialised by hand because its headers can only be changed once it
            // has been turned into an HttpResponseMessage.
            HttpResponseMessage message = await Json(metaFields, ViewHelpers.CamelCase).ExecuteAsync(new System.Threading.CancellationToken());

            // Marking the response as public lets shared caches keep the definitions list. Other
            // Cache-Control directives are left unset.
            message.Headers.CacheControl = new CacheControlHeaderValue
            {
                Public = true
            };

            return new ResponseMessageResult(message);
        }
        
        /// <summary>
        /// Updates an existing promotion.
        /// </summary>
        /// <param name="id">The ID of the existing promotion.</param>
        /// <param name="cultureCode">The culture code to update for.</param>
        /// <param name="request">N/A</param>
        /// <returns>If an error occurs, details are provided.</returns>
        [System.Web.Http.HttpPatch]
        [System.Web.Http.Route("{id:Guid}/{cultureCode}")]
        public IHttpActionResult Update([FromUri] Guid id, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
        {
            // The lambda returns from inside the using block, so the transaction scope is disposed
            // before the base controller turns any exception into a status code.
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
            {
                // Everything in this block shares one transaction: the built-in update, the
                // user-defined property saves and the save pipeline. If an exception leaves the
                // block before Complete is called, the scope rolls all of it back.
                using (var ts = new TransactionScope())
                {
                    // The keys are copied before the built-in update runs. Later, only validation
                    // errors whose key matches one of these keys can stop the save.
                    var requestKeys = request.Keys.ToArray();

                    #region parameterchecking
                    // An empty or whitespace culture code is reported as NotFoundException, not as
                    // a validation error.
                    if (string.IsNullOrWhiteSpace(cultureCode))
                    {
                        throw new NotFoundException("Culture code must be given");
                    }
                    #endregion

                    // This lookup does not skip promotions marked as deleted, unlike
                    // LoadAndAuthorizePromotion.
                    var promotion = CampaignItem.SingleOrDefault(prod => prod.Guid == id) ?? throw new NotFoundException();

                    // The permission check runs before any value is changed, so a user without
                    // rights causes no writes.
                    SecurityService.EnsurePermission(promotion);

                    // Built-in fields are applied to the loaded entity first, so the validator
                    // below checks the new values and not the stored ones.
                    UpdateBuiltInProperties(promotion, cultureCode, request);
                    var validator = new PromotionValidator();

                    // Errors are grouped by property name, giving one list of messages per name.
                    // For example, two failures on Name become {"Name": [msg1, msg2]}.
                    var validationResults = validator.Validate(promotion);

                    var validationErrors = validationResults.Errors.ToLookup(e => e.PropertyName, e => e.ErrorMessage)
                                             .ToDictionary(
                                                 e => e.Key,
                                                 e => e.ToList()
                                                 );

                    // A promotion without a definition has no definition fields, so user-defined
                    // properties are neither updated nor validated.
                    if(promotion.Definition != null)
                    {
                        // The same dictionary is passed in and returned. Errors for user-defined
                        // fields are added to it, and an existing error stops the method before
                        // any property is saved.
                        var dyanmicValidationErrors = UpdateAndValidateUserDefinedProperties(cultureCode, request, promotion, validationErrors);

                        // Because the returned dictionary is the same object that was passed in,
                        // the union adds nothing new, and ToDictionary makes a fresh copy with the
                        // same entries.
                        validationErrors = validationErrors.Union(dyanmicValidationErrors)
                            .ToDictionary(k => k.Key, v => v.Value);
                    }

                    // Keys are compared without regard to case, so a validator error named "Name"
                    // matches a request key "name". An error on a field the client did not send
                    // does not block the save.
                    bool shouldReturnErrors = validationErrors.Keys.Intersect(requestKeys, StringComparer.OrdinalIgnoreCase).ToList().Count > 0;
                    if (shouldReturnErrors)
                    {
                        throw new DetailedValidationException(validationErrors);
                    }

                    // The save pipeline runs even when errors exist on fields that were not in the
                    // request.
                    SaveCampaignItemPipeline.Execute(promotion);

                    // When such unrelated errors exist, they are returned as camel-cased JSON.
                    // This return comes before Complete, so the transaction scope does not commit
                    // the changes made above.
                    if (validationErrors.Any())
                    {
                        return Json(validationErrors, ViewHelpers.CamelCase);
                    }

                    // Complete is reached only when there are no validation errors at all, and
                    // only then is the transaction committed.
                    ts.Complete();

                    return Ok();
                }
            });
        }

        /// <summary>
        /// Creates a promotion.
        /// </summary>
        /// <param name="createPromotionRequest">The promotion to create</param>
        /// <returns>The created promotion's guid.</returns>
        [System.Web.Http.Route(""), System.Web.Http.HttpPost]
        public IHttpActionResult Create([FromBody]CreatePromotionRequest createPromotionRequest)
        {
            // No transaction is opened and no validator runs here. Creation and the save pipeline
            // decide whether the new promotion is valid.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // The HTTP request model is copied into the catalog's request type. Only the
                // campaign Guid, the name and the definition Guid are passed on.
                var targetPromotion = PromotionCreator.CreateNewPromotion(new Catalog.Models.CreatePromotionRequest
                {
                    CampaignGuid = createPromotionRequest.CampaignGuid,
                    Name = createPromotionRequest.Name,
                    DefinitionGuid = createPromotionRequest.DefinitionGuid
                });

                // Save the promotion.
                SaveCampaignItemPipeline.Execute(targetPromotion);

                // Conclude the operation.
                return Json(new CreatePromotionResponse()
                {
                    Name = targetPromotion.Name,
                    Guid = targetPromotion.Guid
                });
            });
        }

        /// <summary>
        /// Retrieves a promotion with properties for any given culture.
        /// </summary>
        /// <param name="campaignItemGuid"></param>
        /// <param name="cultureCode"></param>
        /// <returns></returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("{campaignItemGuid:guid}/{cultureCode?}")]
        public async Task<IHttpActionResult> GetPromotionWithProperties([FromUri] Guid campaignItemGuid, [FromUri] string cultureCode)
        {
            // The async variant of the exception translation is used because serialising the
            // response is awaited inside the body.
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Promotions marked as deleted are treated as not found.
                var campaignItem = PromotionRepository.SingleOrDefault(x => x.Guid == campaignItemGuid && !x.Deleted);

                if (campaignItem == null)
                {
                    throw new NotFoundException($"Promotion with GUID {campaignItemGuid} not found.");
                }

                // Access is checked on the promotion's campaign, not on the promotion itself.
                if (!SecurityService.CanAccessCampaign(campaignItem.Campaign))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to access campaign: " + campaignItem.Name + ".");
                }

                // The built-in query supplies the promotion's id and parent id, which are used
                // below to build the edit links.
                var builtInProperties = CampaignItemBuiltInPropertiesQuery.Execute(new CampaignItemBuiltInPropertiesQueryArgs
                {
                    CampaignItemGuid = campaignItemGuid
                });

                // The properties query takes a list of Guids, so the single promotion is wrapped
                // in a one-item list. The culture code may be null because the route segment is
                // optional.
                var result = CampaignItemsPropertiesQuery.Execute(new CampaignItemsPropertiesQueryArgs
                {
                    EntityGuids = new List<Guid> {campaignItemGuid},
                    CultureCode = cultureCode
                });

                var mapper = new EntityDataMapper();
                var data = new ExpandoObject();

                // The first character of the configured path is dropped before the edit page path
                // is appended.
                var pathToUmbraco = PathService.GetPath().Substring(1);
                // The separator between the two query parameters is written as the literal
                // "&amp;", so the link carries that text as it is.
                var editCampaignItemLink = $"{pathToUmbraco}marketing/editcampaignitem.aspx?id={builtInProperties.Id}&amp;parent={builtInProperties.ParentId}";
                var editCampaignLink = $"{pathToUmbraco}marketing/editcampaign.aspx?id={builtInProperties.ParentId}";

                // Metadata is mapped first, then built-in properties, then custom properties. The
                // mappers run in that order, so a later mapper can set a key already written by an
                // earlier one.
                data = mapper.AddMeta(data, builtInProperties, "campaignItem", editCampaignItemLink, editCampaignLink);
                data = PromotionDataMapper.AddBuiltInProperties(data, builtInProperties);

                // The property items are copied into a list before being handed to the mapper.
                data = mapper.AddProperties(data, result.Items.ToList());

                // The result is serialised into an HttpResponseMessage and then wrapped again as
                // an action result.
                var response = await Json(data, ViewHelpers.CamelCase).ExecuteAsync(new System.Threading.CancellationToken());

                return new ResponseMessageResult(response);
            });
        }

        /// <summary>
        /// Deletes a promotion.
        /// </summary>
        /// <param name="promotionGuid">The Guid for the promotion to be deleted.</param>
        /// <returns></returns>
        [System.Web.Http.HttpDelete, System.Web.Http.Route("{promotionGuid:guid}")]
        public IHttpActionResult DeletePromotion([FromUri] Guid promotionGuid)
        {
            // The generic argument is given explicitly because the lambda returns two different
            // result types, ResponseMessage and Ok.
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
            {
                // LoadAndAuthorizePromotion throws NotFoundException when the promotion is missing
                // and UnauthorizedException when the user cannot access its campaign.
                var campaignItem = LoadAndAuthorizePromotion(promotionGuid);

                // For a promotion already marked as deleted, the delete pipeline is not run and
                // 304 Not Modified is returned.
                if (campaignItem.Deleted)
                {
                    // The promotion is already deleted, no op.
                    return ResponseMessage(Request.CreateResponse(HttpStatusCode.NotModified));
                }

                // The delete pipeline works on the loaded entity. What deleting involves is
                // defined by the "DeleteCampaignItem" pipeline.
                DeletePromotionPipeline.Execute(campaignItem);

                return Ok();
            });
        }

        /// <summary>
        /// Updates a criterion.
        /// A criterion is the expression of when a promotion should be triggered.
        /// The request body is determined partly by the database and partly by the actual criterion.
        /// </summary>
        /// <param name="promotionGuid">Guid for promotion to update</param>
        /// <param name="criterionGuid">Guid for criterion to update</param>
        /// <param name="cultureCode">Culture code</param>
        /// <param name="request">The request</param>
        /// <returns></returns>
        [System.Web.Http.HttpPatch]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{criterionGuid:guid}/{cultureCode}")]
        public IHttpActionResult UpdateCriterion([FromUri] Guid promotionGuid, [FromUri] Guid criterionGuid, [FromUri] string cultureCode,
            [FromBody] Dictionary<string, JToken> request)
        {
            // The adapter writes the criterion's data. This action only finds the right criterion
            // and checks access to it.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // This lookup does not filter out deleted promotions.
                var promotion = PromotionRepository.SingleOrDefault(p => p.Guid == promotionGuid)
                    ?? throw new NotFoundException($"A promotion with Guid {promotionGuid} does not exist in the database.");

                // Access is checked with UserCanAccess on the promotion, unlike the campaign-based
                // check used by LoadAndAuthorizePromotion.
                if (!SecurityService.UserCanAccess(promotion))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to update criterion in promotion: " + promotion.Name + ".");
                }

                // Matching on both Guid and promotion stops a criterion of another promotion from
                // being updated through this promotion's route.
                var criterion = CriteriaRepository.SingleOrDefault(ct => ct.Guid == criterionGuid && ct.CampaignItem == promotion)
                    ?? throw new NotFoundException($"A criterion with Guid {criterionGuid} does not exist in the database.");

                // The factory picks the adapter from the criterion. A criterion type with no
                // adapter gets null, which is turned into an exception here.
                var adapter = CriteriaAdapterFactory.GetAdapterForCriterion(criterion);
                if (adapter == null)
                {
                    throw new ArgumentNullException($"There was no adapter found for the target with guid: {criterion.Guid}");
                }

                // The raw request dictionary goes to the adapter unchanged, so its keys and value
                // formats depend on the criterion type.
                adapter.SetData(criterion, request);

                return Ok();
            });

        }

        /// <summary>
        /// Adding criteria to promotion.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="request"></param>
        /// <returns>The request body is determined partly by the database and partly by the actual criterion.
        /// </returns>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria")]
        public IHttpActionResult AddCriteria([FromUri] Guid promotionGuid, [FromBody] AddCriteriaToPromotionRequest request)
        {
            // The promotion Guid is not checked here. Lookup and validation are left to
            // CriteriaService.AddToPromotion.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // A missing or unreadable body binds to null and is rejected before the service is
                // called.
                if (request == null) {
                    throw new ArgumentNullException();
                }

                // NodeType chooses which kind of criterion is created. The Guid of the new
                // criterion is returned to the client.
                var guid = CriteriaService.AddToPromotion(promotionGuid, request.NodeType);

                return Json(new AddCriteriaToPromotionResponse {
                    Guid = guid
                }, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Increasing detail version of criteria definitions.
        /// </summary>
        /// <returns>A Json list of definitions.</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("criteria/definitions/full")]
        public IHttpActionResult CriteriaFullDefinitions()
        {
            // The full and shallow definition endpoints both list every registered criteria
            // adapter. They differ only in which definition method they call on each adapter.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // ToList runs every adapter's GetDefinition inside the translation wrapper, so an
                // adapter that throws is reported through the wrapper.
                var definitions = CriteriaAdapterFactory.GetAllAdaptersForCriteria()
                                    .Select(criterionAdapter => criterionAdapter.GetDefinition())
                                    .ToList();

                return Json(definitions, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Criteria definitions.
        /// </summary>
        /// <returns>A list of definitions</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("criteria/definitions")]
        public IHttpActionResult CriteriaShallowDefinitions()
        {
            // Same adapter list as the full definitions endpoint, but each adapter returns its
            // shallow definition.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // The list is built eagerly for the same reason as in the full variant.
                var definitions = CriteriaAdapterFactory.GetAllAdaptersForCriteria()
                                    .Select(criterionAdapter => criterionAdapter.GetShallowDefinition())
                                    .ToList();

                return Json(definitions, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Deletes a critera
        /// </summary>
        /// <param name="promotionId"></param>
        /// <param name="criteriaId"></param>
        [System.Web.Http.HttpDelete]
        [System.Web.Http.Route("{promotionId:guid}/criteria/{criteriaId:guid}")]
        public IHttpActionResult Delete([FromUri] Guid promotionId, [FromUri] Guid criteriaId)
        {
            // Promotions marked as deleted can still be found here, because the query does not
            // filter on Deleted.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Look up promotion.
                CampaignItem promotion = PromotionRepository.Select().SingleOrDefault(p => p.Guid == promotionId);
                // The exception message is just the parameter name, not a full sentence.
                if (promotion == null)
                {
                    throw new NotFoundException("promotionId");
                }

                // This check uses UserCanAccess on the promotion, like UpdateCriterion.
                if (!SecurityService.UserCanAccess(promotion))
                {
                    throw new UnauthorizedException();
                }

                // Lookup criteria.
                var criteria = CriteriaRepository.Select().SingleOrDefault(t => t.CampaignItem == promotion && t.Guid == criteriaId);
                // The criterion must belong to the promotion. SingleOrDefault throws if more than
                // one criterion matches.
                if (criteria == null)
                {
                    throw new NotFoundException("criteriaId");
                }

                // Perform delete and conclude the operation.
                CriteriaRepository.Delete(criteria);

                return Ok();
            });
        }

        /// <summary>
        /// Retrieves criteria for a promotion.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="cultureCode"></param>
        /// <returns></returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{cultureCode}")]
        public IHttpActionResult GetCriteria([FromUri] Guid promotionGuid, [FromUri] string cultureCode)
        {
            // Every criterion of the promotion is listed, flattened into one list of dictionaries.
            // The culture code in the route is not used here.
            return base.TranslatingExceptionToHttpStatus(() =>
            {
                // The returned entity is discarded. The call only serves for its not-found and
                // permission checks.
                LoadAndAuthorizePromotion(promotionGuid);

                // Targets are matched by the promotion's Guid through the CampaignItem navigation
                // property.
                var targets = TargetRepository.Select(x => x.CampaignItem.Guid == promotionGuid).ToList();

                var returnList = new List<IDictionary<string, object>>();
                foreach (var target in targets)
                {
                    // Each target gets its own adapter. GetData is called with the promotion Guid
                    // and may return several dictionaries, which are all added to the list.
                    var adapter = CriteriaAdapterFactory.GetAdapterForCriterion(target);
                    returnList.AddRange(adapter.GetData(target.CampaignItem.Guid));
                }
                return Json(returnList, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Requests criterion.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="criterionGuid"></param>
        /// <param name="cultureCode"></param>
        /// <returns>Criterion as json.</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{criterionGuid:guid}/{cultureCode}")]
        public IHttpActionResult GetCriterion([FromUri] Guid promotionGuid, [FromUri] Guid criterionGuid, [FromUri] string cultureCode)
        {
            // Unlike UpdateCriterion, a missing adapter here is not checked, so the call on the
            // adapter relies on one being found.
            return base.TranslatingExceptionToHttpStatus(() =>
            {
                LoadAndAuthorizePromotion(promotionGuid);

                // Lookup requires both the criterion Guid and its promotion Guid to match.
                Target target = TargetRepository.SingleOrDefault(x => x.Guid == criterionGuid && x.CampaignItem.Guid == promotionGuid);
                if (target == null)
                {
                    throw new NotFoundException(string.Format("Criterion with GUID: {0} connected to promotion with GUID: {1} not found.", criterionGuid, promotionGuid));
                }

                // The adapter loads the single criterion itself, using the promotion and criterion
                // Guids, instead of the target already loaded above.
                IDictionary<string, object> data = CriteriaAdapterFactory.GetAdapterForCriterion(target).GetSingleData(promotionGuid, criterionGuid);

                return Json(data, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Criteria types.
        /// </summary>
        /// <returns>An array of types</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("criteria/types")]
        public IHttpActionResult CriteriaTypes()
        {
            // The list comes straight from the object factory's registrations for ITarget,
            // serialised without camel casing.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // The result is passed to Json exactly as the object factory returns it.
                var definitions = ObjectFactory.Instance.RegisteredServicesFor(typeof(ITarget));
                return Json(definitions);
            });
        }

        /// <summary>
        /// Requests promo codes for a voucher criteria.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="criteriaGuid"></param>
        /// <param name="limit">Limits the amount of codes returned. Default is 30.</param>
        /// <param name="startAt">Decides which code to start at for pagination. Default is 0.</param>
        /// <returns>List of promo codes for promotion and criteria.</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{criteriaGuid:guid}/promocodes")]
        public async Task<IHttpActionResult> GetPromoCodes([FromUri] Guid promotionGuid, [FromUri] Guid criteriaGuid, [FromUri] int? limit = 30, [FromUri] int? startAt = null)
        {
            // Both the promotion and the criterion are checked before the query runs, so an
            // unknown criterion gives not found instead of an empty page.
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Checks that the promotion exists, is not deleted, and that its campaign is
                // accessible.
                LoadAndAuthorizePromotion(promotionGuid);
                // Throws NotFoundException if the criterion does not belong to the promotion.
                LoadCriterionOfPromotion(criteriaGuid, promotionGuid);

                // A missing limit falls back to 30 and a missing startAt to 0. For example,
                // limit=10&startAt=20 asks the query for items from index 20, at most 10 of them.
                PromoCodesQueryResult result = PromoCodesQuery.Execute(new PromoCodesQueryArgs
                {
                    PromotionGuid = promotionGuid,
                    CriteriaGuid = criteriaGuid,
                    Limit = limit.GetValueOrDefault(30),
                    StartIndex = startAt.GetValueOrDefault(0)
                });

                // Only the page of items goes in the body. The totals are sent in headers so the
                // body stays a plain array.
                HttpResponseMessage message = await Json(result.Items, ViewHelpers.CamelCase).ExecuteAsync(new System.Threading.CancellationToken());

                // X-total-used carries TotalUsedCodes, X-total-max-uses carries TotalUnusedCodes,
                // and X-total-count carries TotalCount, which lets a client page without a second
                // request.
                message.Headers.Add("X-total-used", result.TotalUsedCodes.ToString());
                message.Headers.Add("X-total-max-uses", result.TotalUnusedCodes.ToString());
                message.Headers.Add("X-total-count", result.TotalCount.ToString());

                return new ResponseMessageResult(message);
            });
        }

        /// <summary>
        /// Downloads all unused promo codes.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="criteriaGuid"></param>
        /// <returns>Streams a txt file containing one promo code per line.</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{criteriaGuid:guid}/promocodes/download")]
        public IHttpActionResult DownloadUnusedPromoCodes([FromUri] Guid promotionGuid, [FromUri] Guid criteriaGuid)
        {
            // The response is built by hand so the file can be sent with its own content headers.
            return TranslatingExceptionToHttpStatus(() =>
            {
                LoadAndAuthorizePromotion(promotionGuid);

                LoadCriterionOfPromotion(criteriaGuid, promotionGuid);

                // The file builder is keyed by the criterion Guid only, and returns both the
                // content and the file name.
                var fileResult = VoucherCodeFileBuilder.Build(new VoucherCodeFileBuilderRequest
                {
                    VoucherTargetGuid = criteriaGuid
                });
                
                var response = new HttpResponseMessage(HttpStatusCode.OK)
                               {
                                   Content = fileResult.Content
                               };

                // Setting the content type after the content is assigned overwrites whatever type
                // the builder's content carried.
                response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
                response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                                                              {
                                                                  FileName = fileResult.FileName
                                                              };

                return ResponseMessage(response);
            });
        }

        /// <summary>
        /// Creates promo codes.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="criteriaGuid"></param>
        /// <param name="request"></param>
        /// <returns>Identifiers for all successfully created promo codes.</returns>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{criteriaGuid:guid}/promocodes")]
        public IHttpActionResult CreatePromoCodes([FromUri] Guid promotionGuid, [FromUri] Guid criteriaGuid, [FromBody] List<CreatePromoCodeRequest> request)
        {
            // Codes are created only after the promotion and the criterion have both passed their
            // checks.
            return base.TranslatingExceptionToHttpStatus(() =>
            {
                LoadAndAuthorizePromotion(promotionGuid);
                LoadCriterionOfPromotion(criteriaGuid, promotionGuid);

                // The creator gets the criterion Guid and the request list unchanged, and returns
                // the Guids of the codes it created.
                var newPromoCodeGuids = PromoCodeCreator.CreateNewPromoCodes(criteriaGuid, request);

                var response = new List<OperationResponse>();

                // Each created Guid becomes one OperationResponse with "Success" and 201 Created.
                // The HTTP response itself is a normal JSON result.
                response.AddRange(newPromoCodeGuids.Select(newPromoCode => OperationResponseMapper.MapTo(newPromoCode, "Success", HttpStatusCode.Created)));

                return Json(response, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Deletes promo codes.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="criteriaGuid"></param>
        /// <param name="promoCodeGuids">A list of promo code guids.</param>
        /// <returns></returns>
        [System.Web.Http.HttpDelete]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{criteriaGuid:guid}/promocodes")]
        public IHttpActionResult DeletePromoCodes([FromUri] Guid promotionGuid, [FromUri] Guid criteriaGuid, [FromBody] List<Guid> promoCodeGuids)
        {
            // The order of checks here differs from LoadAndAuthorizePromotion: the promotion, then
            // the criterion, then access to the campaign.
            return TranslatingExceptionToHttpStatus(() =>
            {
                var promotion = PromotionRepository.SingleOrDefault(p => p.Guid == promotionGuid)
                    ?? throw new NotFoundException(string.Format("Promotion with GUID {0} not found.", promotionGuid));

                // The criterion only has to exist on the promotion. It does not narrow which codes
                // are deleted below.
                if (CriteriaRepository.SingleOrDefault(p => p.Guid == criteriaGuid && p.CampaignItem == promotion) == null)
                {
                    throw new NotFoundException(string.Format("Criteria with GUID {0} not found.", criteriaGuid));
                }

                // Access is checked on the campaign, so a user without rights gets
                // UnauthorizedException only after both lookups have succeeded.
                if (!SecurityService.CanAccessCampaign(promotion.Campaign))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to delete promo codes in Promotion: " + promotion.Name + ".");
                }

                // Only Guids whose code's voucher target belongs to this promotion are passed to
                // the delete query. Guids that do not match are dropped without an error.
                DeletePromoCodesQuery.Execute(new DeletePromoCodesQueryArgs
                {
                    PromoCodeGuids = ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>().Select(x => x.VoucherTarget.CampaignItem == promotion && promoCodeGuids.Contains(x.Guid)).Select(x => x.Guid).ToList()
                });

                return Ok();
            });
        }

        /// <summary>
        /// Request generation of promo codes.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="criteriaGuid"></param>
        /// <param name="count"></param>
        /// <param name="length"></param>
        /// <param name="prefix"></param>
        /// <param name="suffix"></param>
        /// <returns>All generated promo codes.</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("{promotionGuid:guid}/criteria/{criteriaGuid:guid}/promocodes/generate")]
        public IHttpActionResult GeneratePromoCodes([FromUri] Guid promotionGuid, [FromUri] Guid criteriaGuid, int count = 1, int length = 6, string prefix = "", string suffix = "")
        {
            // Codes are generated and returned but not saved. Only the promotion is checked, and
            // the criterion Guid is not used.
            return base.TranslatingExceptionToHttpStatus(() =>
            {
                LoadAndAuthorizePromotion(promotionGuid);

                // The defaults come from the action's signature: one code of length 6 with empty
                // prefix and suffix unless the query string says otherwise.
                var promoCodes = PromoCodeGenerator.GenerateCodes(count, length, prefix, suffix);

                return Json(promoCodes.ToArray());
            });
        }

        /// <summary>
        /// Discount types.
        /// </summary>
        /// <returns>An array of strings.</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("discounts/types")]
        public IHttpActionResult DiscountTypes()
        {
            // Lists the names of all components registered for IAward, serialised without camel
            // casing.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Only each registration's Name is exposed, not its implementation type.
                IEnumerable<string> definitions = ObjectFactory.Instance.GetRegisteredComponentsFor(typeof(IAward)).Select(c => c.Name);

                return Json(definitions);
            });
        }

        /// <summary>
        /// Deletes a discount.
        /// </summary>
        /// <param name="promotionId"></param>
        /// <param name="discountId"></param>
        [System.Web.Http.HttpDelete]
        [System.Web.Http.Route("{promotionId:guid}/discounts/{discountId:guid}")]
        public IHttpActionResult DeleteDiscount([FromUri] Guid promotionId, [FromUri] Guid discountId)
        {
            // Same shape as the criterion Delete action, but for awards in the discount
            // repository.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Look up promotion.
                CampaignItem promotion = PromotionRepository.Select().SingleOrDefault(p => p.Guid == promotionId);
                if (promotion == null)
                {
                    throw new NotFoundException("promotionId");
                }

                // Checked with UserCanAccess on the promotion, as in the criterion delete.
                if (!SecurityService.UserCanAccess(promotion))
                {
                    throw new UnauthorizedException();
                }

                // Lookup discount target.
                var discountTarget = DiscountRepository.Select().SingleOrDefault(t => t.CampaignItem == promotion && t.Guid == discountId);
                // The discount must belong to this promotion. Otherwise the action reports not
                // found instead of deleting another promotion's discount.
                if (discountTarget == null)
                {
                    throw new NotFoundException("discountId");
                }

                // Perform delete and conclude the operation.
                DiscountRepository.Delete(discountTarget);

                return Ok();
            });
        }

        /// <summary>
        /// Adds a discount.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="request"></param>
        /// <returns>JSON with guid of discount</returns>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("{promotionGuid:guid}/discounts")]
        public IHttpActionResult AddDiscount([FromUri] Guid promotionGuid, [FromBody] AddDiscountToPromotionRequest request)
        {
            // The service owns lookup of the promotion. This action only checks that a body was
            // sent.
            return base.TranslatingExceptionToHttpStatus(() =>
            {
                if (request == null) {
                    throw new ArgumentNullException();
                }

                // NodeType chooses the kind of discount to add. The new discount's Guid is
                // returned.
                var guid = AddDiscountToPromotionService.Serve(promotionGuid, request.NodeType);

                return Json(new AddDiscountToPromotionResponse {
                    Guid = guid
                }, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Updates a discount.
        /// </summary>
        /// <param name="promotionGuid"></param>
        /// <param name="discountGuid"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        [System.Web.Http.HttpPatch, System.Web.Http.Route("{promotionGuid:guid}/discounts/{discountGuid:guid}")]
        public IHttpActionResult UpdateDiscount([FromUri] Guid promotionGuid, [FromUri] Guid discountGuid, [FromBody] Dictionary<string, JToken> request)
        {
            // Checks run in this order: body, promotion, access, discount, ownership. The first
            // one that fails decides the error.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // An empty dictionary is rejected as well as a null one, because there would be
                // nothing to set.
                if (request == null || request.Count == 0)
                {
                    throw new ArgumentNullException("The request body cannot be null or empty.");
                }

                var promotion = PromotionRepository.SingleOrDefault(p => p.Guid == promotionGuid);
                if (promotion == null)
                {
                    throw new NotFoundException(string.Format("Promotion with id: {0} not found.", promotionGuid));
                }

                if (!SecurityService.UserCanAccess(promotion))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to update discount in promotion: " + promotion.Name + ".");
                }

                // The discount is looked up by Guid alone. Whether it belongs to the promotion is
                // checked separately below.
                var discount = DiscountRepository.SingleOrDefault(d => d.Guid == discountGuid);
                if (discount == null)
                {
                    throw new NotFoundException(string.Format("Discount with id: {0} not found.", discountGuid));
                }

                // A discount with no campaign item gives null, which never equals the promotion's
                // Guid, so it is rejected too.
                if (discount.CampaignItem?.Guid != promotion.Guid)
                {
                    throw new InvalidOperationException(string.Format("Discount: {0} is not connected to a Promotion: {1}", discount.Guid, promotion.Guid));
                }

                // Set the data and save.
                ObjectFactory.Instance.ResolveAll<IDiscountAdapter>()
                             .LastOrDefault(a => a.Supports(discount.GetType()))?
                             .SetData(discount, request);

                return Ok();
            });
        }

        /// <summary>
        /// Discount definitions, shallow.
        /// </summary>
        /// <returns>A Json list of key value pairs</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("discounts/definitions")]
        public IHttpActionResult ShallowDiscountDefinitions() {
            // Gives one entry per discount definition: the award component name and the Guid of
            // that adapter's "Definition" field.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Indexing "Definition" requires every adapter's definition to contain that key,
                // or the dictionary lookup throws.
                var definitions = GetAllDiscountDefinitions()
                                  .Select(def => new
                                  {
                                      Name = def.Key,
                                      Definition = def.Value["Definition"].Guid
                                  });

                return Json(definitions, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Discount definitions with all fields.
        /// </summary>
        /// <returns>A Json list of definitions</returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("discounts/definitions/full")]
        public IHttpActionResult FullDiscountsDefinitions() {
            // Gives the full field dictionary of every discount type that has an adapter. The
            // component names are left out.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Only the values are kept, so clients cannot tell from this list which award
                // component each definition belongs to.
                var definitions = GetAllDiscountDefinitions()
                                  .Select(c => c.Value);

                return Json(definitions, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Discounts on promotion.
        /// </summary>
        /// <param name="promotionId"></param>
        /// <returns></returns>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("{promotionId:guid}/discounts")]
        public IHttpActionResult Discounts([FromUri] Guid promotionId)
        {
            // The promotion is loaded twice: once for the checks and again for the award lookup.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Check authorization.
                LoadAndAuthorizePromotion(promotionId);

                // This second lookup does not filter out deleted promotions. The first call has
                // already rejected those.
                CampaignItem promotion = PromotionRepository.SingleOrDefault(prod => prod.Guid == promotionId);
                if (promotion == null)
                {
                    throw new NotFoundException(string.Format("Promotion with id: {0} not found.", promotionId));
                }

                // The award resolver decides which awards belong to the promotion. Results that
                // are not Award are skipped by OfType.
                var resolver = ObjectFactory.Instance.Resolve<IAwardResolver>();
                // Each award is turned into a dictionary by Format, which throws if no adapter
                // supports its type. One unsupported award fails the whole request.
                var discounts = resolver.GetAwards(promotion).OfType<Award>()
                                .Select(Format);

                return Json(discounts, ViewHelpers.CamelCase);
            });
        }

        #region Resolvers

        /// <summary>
        /// Awards are the stored form of discounts, so every discount action uses this repository.
        /// </summary>
        public IRepository<Award> DiscountRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<Award>>();
            }
        }

        public ICriteriaService CriteriaService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ICriteriaService>();
            }
        }

        public IAddDiscountToPromotionService AddDiscountToPromotionService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IAddDiscountToPromotionService>();
            }
        }

        /// <summary>
        /// Supplies the current culture code used by the full definitions endpoint.
        /// </summary>
        public ILocalizationContext LocalizationContext {
            get
            {
                return ObjectFactory.Instance.Resolve<ILocalizationContext>();
            }
        }

        public IQuery<CampaignItemBuiltInPropertiesQueryArgs, CampaignItemBuiltInPropertiesQueryResult> CampaignItemBuiltInPropertiesQuery {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<CampaignItemBuiltInPropertiesQueryArgs, CampaignItemBuiltInPropertiesQueryResult>>();
            }
        }

        public IQuery<CampaignItemsPropertiesQueryArgs, CampaignItemsPropertiesQueryResult> CampaignItemsPropertiesQuery {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<CampaignItemsPropertiesQueryArgs, CampaignItemsPropertiesQueryResult>>();
            }
        }

        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> DefinitionsForTypeQuery {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();
            }
        }

        public IQuery<EntityDefinitionsAndDefinitionFieldsQueryArgs, EntityDefinitionsAndDefinitionFieldsQueryResult> DefinitionsQuery {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<EntityDefinitionsAndDefinitionFieldsQueryArgs, EntityDefinitionsAndDefinitionFieldsQueryResult>>();
            }
        }

        public ICreatePromotion PromotionCreator
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ICreatePromotion>();
            }
        }

        public IPathService PathService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IPathService>();
            }
        }

        public IRepository<CampaignItem> PromotionRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<CampaignItem>>();
            }
        }

        public IVoucherCodeFileBuilder VoucherCodeFileBuilder {
            get
            {
                return ObjectFactory.Instance.Resolve<IVoucherCodeFileBuilder>();
            }
        }

        /// <summary>
        /// Used only when saving user-defined properties of a promotion.
        /// </summary>
        private IRepository<CampaignItemProperty> CampaignItemPropertyRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<CampaignItemProperty>>();
            }
        }

        /// <summary>
        /// A new pipeline instance is created on every read of this property.
        /// </summary>
        public IPipeline<CampaignItem> SaveCampaignItemPipeline
        {
            get
            {
                return PipelineFactory.Create<CampaignItem>("SaveCampaignItem");
            }
        }

        /// <summary>
        /// Built by name each time it is read, like the save pipeline.
        /// </summary>
        public IPipeline<CampaignItem> DeletePromotionPipeline
        {
            get
            {
                return PipelineFactory.Create<CampaignItem>("DeleteCampaignItem");
            }
        }

        public IVoucherCodeGenerator PromoCodeGenerator
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IVoucherCodeGenerator>();
            }
        }

        public ISecurityService SecurityService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ISecurityService>();
            }
        }

        /// <summary>
        /// Resolves the same service type as TargetRepository. Criteria are stored as Target
        /// entities.
        /// </summary>
        public IRepository<Target> CriteriaRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<Target>>();
            }
        }

        public IQuery<DeletePromoCodesQueryArgs, DeletePromoCodesQueryResult> DeletePromoCodesQuery {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<DeletePromoCodesQueryArgs, DeletePromoCodesQueryResult>>();
            }
        }

        public ICreatePromoCodes PromoCodeCreator
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ICreatePromoCodes>();
            }
        }

        public IQuery<PromoCodesQueryArgs, PromoCodesQueryResult> PromoCodesQuery {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<PromoCodesQueryArgs, PromoCodesQueryResult>>();
            }
        }

        /// <summary>
        /// Same resolution as CriteriaRepository. The read actions use this name, the write actions
        /// the other.
        /// </summary>
        public IRepository<Target> TargetRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<Target>>();
            }
        }

        public ICriteriaAdapterFactory CriteriaAdapterFactory
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ICriteriaAdapterFactory>();
            }
        }

        #endregion

        /// <summary>
        /// Updates properties with the request. Properties are relation to definitionfields in the database
        /// </summary>
        /// <param name="cultureCode"></param>
        /// <param name="data">The user request</param>
        /// <param name="promotion">The promotion that we should update properties for</param>
        /// <param name="validationErrors">Validationerrors for non custom properties</param>
        /// <returns>An error object with validation errors for client.</returns>
        protected virtual Dictionary<string, List<string>> UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, JToken> data, CampaignItem promotion, Dictionary<string, List<string>> validationErrors)
        {
            // Every key in the request is treated as a user-defined property, so each value must
            // be an object with a "guid" field that matches one of the definition's fields.
            foreach (var keyValuePair in data)
            {
                var umbracoAlias = keyValuePair.Key;
                // new Guid throws FormatException if "guid" is not a valid Guid string.
                var guid = new Guid(keyValuePair.Value["guid"].ToString());
                // A missing "selected" counts as an empty selection, so it cannot satisfy the
                // non-nullable check.
                var selected = keyValuePair.Value["selected"] != null ? keyValuePair.Value["selected"].ToObject<JArray>() : new JArray();
                // The raw "value" token may be null. The checks below treat null and "" alike.
                var value = keyValuePair.GetUnparsedValue()["value"];

                // Single throws if the Guid matches none of the definition's fields, or more than
                // one.
                var df = promotion.Definition.GetDefinitionFields().OfType<EntitiesV2.DefinitionField>().Single(x => x.Guid.Equals(guid));

                // A non-nullable field passes with a non-empty value or at least one selected
                // item. For example, value "" with selected ["x"] passes, while value "" with no
                // selection adds "'alias' must have a value".
                if (!df.DataType.Nullable)
                {
                    if (value == null || value.ToString() == "")
                    {
                        if (!selected.Any())
                        {
                            validationErrors.CollectForKey(umbracoAlias, string.Format("'{0}' must have a value", umbracoAlias));
                        }
                    }
                }

                // The regex is applied only when an expression is set and regex validation is
                // enabled on the data type. The value is matched as its string form.
                if (!string.IsNullOrWhiteSpace(df.DataType.ValidationExpression) && df.DataType.RegexValidationEnabled)
                {
                    // A new Regex is built for each property on every request, with default
                    // options.
                    var regEx = new Regex(df.DataType.ValidationExpression);
                    var isMatch = regEx.IsMatch(value.ToString());
                    if (!isMatch)
                    {
                        validationErrors.CollectForKey(umbracoAlias, string.Format("'{0}' does not have a valid format", umbracoAlias));
                    }
                }

                // The check covers every error in the dictionary, including the built-in errors
                // passed in. So an earlier error stops all further saving, while properties saved
                // in earlier iterations stay saved.
                if (validationErrors.Any())
                {
                    return validationErrors;
                }

                CampaignItemProperty property = null;
                // A multilingual field keeps one property per culture. A non-multilingual field
                // keeps one property for all cultures.
                if (df.Multilingual)
                {
                    if (cultureCode == null)
                    {
                        throw new ValidationException("cultureCode must be given when updating multilingual properties");
                    }
                    // An existing property for this field, promotion and culture is reused.
                    // Otherwise a new one is created and added to the promotion's property
                    // collection through Tap.
                    property = CampaignItemPropertyRepository.SingleOrDefault(pp => pp.DefinitionField.Guid == guid && pp.CampaignItem == promotion && pp.CultureCode == cultureCode)
                                            ?? new CampaignItemProperty
                                            {
                                                CampaignItem = promotion,
                                                Guid = Guid.NewGuid(),
                                                DefinitionField = df,
                                                CultureCode = cultureCode
                                            }
                                                .Tap(newProperty => promotion.CampaignItemProperties.Add(newProperty));
                }
                else
                {
                    // The culture is left out of both the lookup and the new property, so every
                    // culture shares this value.
                    property = CampaignItemPropertyRepository.SingleOrDefault(pp => pp.DefinitionField.Guid == guid && pp.CampaignItem == promotion)
                                            ?? new CampaignItemProperty
                                            {
                                                CampaignItem = promotion,
                                                Guid = Guid.NewGuid(),
                                                DefinitionField = df
                                            }
                                                .Tap(newProperty => promotion.CampaignItemProperties.Add(newProperty));
                }
                // A null value is passed on as null, not as "". The selected items are passed as
                // strings.
                property.UpdateValue(value != null ? value.ToString() : null, selected.Select(x => x.ToString()), df);

                // Always save after each iteration.
                CampaignItemPropertyRepository.Save(property);
            }
            // The dictionary is returned unchanged when no errors were found.
            return validationErrors;
        }


        /// <summary>
        /// Builds a Json object based on received string and sets the values on the item
        /// </summary>
        /// <param name="promotion">The campaign item</param>
        /// <param name="cultureCode"></param>
        /// <param name="request">Contains json data</param>
        protected virtual void UpdateBuiltInProperties(CampaignItem promotion, string cultureCode, Dictionary<string, JToken> request)
        {
            // Each Consume call handles one known key of the request. The "definition" key
            // switches the promotion to another definition given by exactly one selected Guid.
            request.Consume("definition", @field =>
            {
                // Single throws if the selection has no items or more than one, or if no
                // definition has that Guid.
                promotion.Definition = EntitiesV2.Definition.All()
                            .Single(x => x.Guid == Guid.Parse(@field["selected"].Single().ToString()));
            });

            // ToObject<bool> converts the JSON value. A value that cannot be converted makes the
            // request fail.
            request.Consume("enabled", @field => promotion.Enabled = @field["value"].ToObject<bool>());
            request.Consume("name", @field => promotion.Name = @field["value"].ToString());
            // Priority is read as a nullable int, so JSON null clears it. sortOrder below is read
            // as a plain int.
            request.Consume("priority", @field => promotion.Priority = @field["value"].ToObject<int?>());
            request.Consume("sortOrder", @field => promotion.SortOrder = @field["value"].ToObject<int>());
            request.Consume("anyTargetAdvertises", @field => promotion.AnyTargetAdvertises = @field["value"].ToObject<bool>());
            request.Consume("allowNextCampaignItems", @field => promotion.AllowNextCampaignItems = @field["value"].ToObject<bool>());
            // This field is a selection, not a value. Exactly one item must be selected.
            request.Consume("anyTargetAppliesAwards", @field =>
            {
                var selientValue = @field["selected"].Single().ToObject<string>();

                // The selected string is compared without regard to case to a fixed Guid. A match
                // sets the flag to true and any other Guid sets it to false.
                var all = selientValue.Equals("11111111-1111-1111-1111-111111111111", StringComparison.InvariantCultureIgnoreCase);
                promotion.AnyTargetAppliesAwards = all;
            });
            // Sending a "deleted" key always fails the update with ValidationException.
            request.Consume("deleted", @field => throw new ValidationException("To delete a promotion, use the DELETE endpoint instead. Using the PATCH endpoint for this is not supported."));
        }

        /// <summary>
        /// When several registered adapters support an award type, the last one resolved is used.
        /// </summary>
        private static Dictionary<string, object> Format(Award discount)
        {
            // Adapters are resolved again for each award being formatted.
            var adapter = ObjectFactory.Instance.ResolveAll<IDiscountAdapter>()
                                       .LastOrDefault(a => a.Supports(discount.GetType()));
            if (adapter == null)
            {
                throw new NotFoundException($"No adapter found that supports award: {discount.Guid}");
            }

            return adapter.GetData(discount);
        }

        /// <summary>
        /// Builds a map from each IAward component name to the definition of the last adapter that
        /// supports its implementation type.
        /// </summary>
        private static Dictionary<string, Dictionary<string, DefinitionField>> GetAllDiscountDefinitions()
        {
            // Adapters are resolved once and reused for every component.
            IList<IDiscountAdapter> adapters = ObjectFactory.Instance.ResolveAll<IDiscountAdapter>().ToList();

            // Components without a supporting adapter are left out. ToDictionary throws if two
            // components share a name.
            return ObjectFactory.Instance.GetRegisteredComponentsFor(typeof(IAward))
                .Select(component => new
                {
                    Name = component.Name,
                    Adapter = adapters.LastOrDefault(a => a.Supports(component.Implementation))
                })
                .Where(pair => pair.Adapter != null) // proceed with those have adapters
                .ToDictionary(pair => pair.Name, pair => pair.Adapter.GetDefinition());
        }

        /// <summary>
        /// Load and verify promotion.
        /// </summary>
        /// <param name="promotionGuid">Promotion Guid.</param>
        /// <returns>CampaignItem.</returns>
        protected virtual CampaignItem LoadAndAuthorizePromotion(Guid promotionGuid)
        {
            // Deleted promotions count as missing here, so every action using this helper rejects
            // them with not found.
            var campaignItem = PromotionRepository.SingleOrDefault(x => x.Guid == promotionGuid && !x.Deleted);

            if (campaignItem == null)
            {
                throw new NotFoundException($"Promotion with GUID {promotionGuid} not found.");
            }

            // Access is decided by the promotion's campaign. The message is the same for every
            // action that calls this helper.
            if (!SecurityService.CanAccessCampaign(campaignItem.Campaign))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to delete promotion " + campaignItem.Name + " ");
            }

            return campaignItem;
        }

        /// <summary>
        /// Load a criterion of the promotion.
        /// </summary>
        /// <param name="criteriaGuid">Criterion Guid.</param>
        /// <param name="promotionGuid">Guid of the promotion it must belong to.</param>
        /// <returns>Target.</returns>
        protected virtual Target LoadCriterionOfPromotion(Guid criteriaGuid, Guid promotionGuid)
        {
            // The criterion must match both its own Guid and its promotion's Guid. A criterion of
            // another promotion is reported as not found.
            return CriteriaRepository.SingleOrDefault(x => x.Guid == criteriaGuid && x.CampaignItem.Guid == promotionGuid)
                ?? throw new NotFoundException($"Criterion with GUID {criteriaGuid} not found.");
        }
    }
}
