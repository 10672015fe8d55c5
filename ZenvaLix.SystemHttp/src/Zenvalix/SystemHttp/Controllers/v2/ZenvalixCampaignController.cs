/*
 * Exposes the version 2 campaign HTTP API. It can list, read, create, patch and delete campaigns,
 * delete several in one batch, describe the campaign definition, and page through a campaign's
 * promotions. Actions on an existing campaign first call LoadAndAuthorizeCampaign, which throws
 * when the campaign is missing or not allowed. Most actions run inside the base class's
 * TranslatingExceptionToHttpStatus helpers; the batch delete catches per-item exceptions itself.
 * Collaborators are not held in fields: each property resolves its service from ObjectFactory on
 * every access. The two paged lists normalize priority order only when startAt is 0 and report the
 * full count in an X-total-count header.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using Castle.Core.Internal;
using FluentValidation;
using FluentValidation.Results;
using ZenvaLix.Api;
using ZenvaLix.Catalog. Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Models;
using ZenvaLix.Marketing.Mappers;
using ZenvaLix.Pipelines;
using ZenvaLix.Security.Marketing;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using ZenvaLix.Exceptions;
using System.Globalization;
using ZenvaLix.Infrastructure.Runtime;
using Definition = ZenvaLix.SystemHttp.Models.Definition;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Newtonsoft.Json.Linq;
using ValidationException = ZenvaLix.Exceptions.ValidationException;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/campaigns")]
    public class ZenvalixCampaignController: ZenvalixApiBaseController
    {
	#region Properties
	/// <summary>
	/// Resolved by the registration name "SaveCampaign", not by type alone, and looked up again on
	/// each access.
	/// </summary>
	public IPipeline<Campaign> SaveCampaignPipeline
	{
		get
		{
			return ObjectFactory.Instance.Resolve < IPipeline<Campaign>>("SaveCampaign");
		}
	}
	public IQuery<CampaignItemBuiltInPropertiesQueryArgs, CampaignItemBuiltInPropertiesQueryResult> CampaignItemBuiltInPropertiesQuery
	{
		get
		{
			return ObjectFactory.Instance.Resolve<global::ZenvaLix.IQuery<CampaignItemBuiltInPropertiesQueryArgs, CampaignItemBuiltInPropertiesQueryResult>>();
		}
	}
	public IQuery<CampaignItemsPropertiesQueryArgs, CampaignItemsPropertiesQueryResult> CampaignItemsPropertiesQuery
	{
		get
		{
			return ObjectFactory.Instance.Resolve<global::ZenvaLix.IQuery<CampaignItemsPropertiesQueryArgs, CampaignItemsPropertiesQueryResult>>();
		}
	}
	public IRepository<Campaign> CampaignRepository
	{
		get
		{
			return ObjectFactory.Instance.Resolve < IRepository<Campaign>>();
		}
	}
	public ICampaignService CampaignService
	{
		get
		{
			return ObjectFactory.Instance.Resolve < ICampaignService>();
		}
	}
	public AbstractValidator<Campaign> CampaignValidator
	{
		get
		{
			return ObjectFactory.Instance.Resolve < AbstractValidator<Campaign>>();
		}
	}
	/// <summary>
	/// Both normalize queries share the type IQuery&lt;bool&gt;, so only the registration name
	/// tells them apart.
	/// </summary>
	public IQuery<bool> NormalizeCampaignsPriorityOrderQuery
	{
		get
		{
			return ObjectFactory.Instance.Resolve <global::ZenvaLix.IQuery<bool>>("NormalizeCampaignsPriorityOrderQuery");
		}
	}
	public IQuery<bool> NormalizePromotionsPriorityOrderQuery
	{
		get
		{
			return ObjectFactory.Instance.Resolve <global::ZenvaLix.IQuery<bool>>("NormalizePromotionsPriorityOrderQuery");
		}
	}
	public IPathService PathService
	{
		get
		{
			return ObjectFactory.Instance.Resolve < IPathService>();
		}
	}
	public IPromotionService PromotionService
	{
		get
		{
			return ObjectFactory.Instance.Resolve < IPromotionService>();
		}
	}
        #endregion

        [HttpPatch]
	[Route("{campaignGuid:guid}/{cultureCode}")]
	public IHttpActionResult UpdateCampaign([FromUri] Guid campaignGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
	{
		return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
		{
			// An invalid culture returns 400 directly, whereas GetCampaign and GetAll throw
			// ValidationException and leave the status to the wrapper.
			if (!cultureCode.TryParseCultureInfo(out _))
			{
				return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, $"'Culture code': {cultureCode} is invalid."));
			}

			var campaign = LoadAndAuthorizeCampaign(campaignGuid);

			var updateCampaignRequest = new UpdateCampaignRequest(campaign, request);

			Campaign updatedCampaign = CampaignService.Update(updateCampaignRequest);

			// Validation runs on the campaign after the patch is applied, so properties left
			// unchanged in the body are checked too. Any error stops the request before
			// SaveCampaignPipeline runs.
			var validationResult = ValidateBuiltInProperties(updatedCampaign);
			if (validationResult.Any())
			{
				throw new DetailedValidationException(validationResult);
			}

			SaveCampaignPipeline.Execute(updatedCampaign);

			return Ok();
		});
	}

	[HttpDelete, Route("{campaignGuid:guid}")]
	public IHttpActionResult DeleteCampaign([FromUri] Guid campaignGuid) => TranslatingExceptionToHttpStatus(() =>
	{
		DeleteSingle(campaignGuid);
		return Ok();
	});

	[HttpGet]
	[Route("{campaignGuid:guid}/{cultureCode}")]
	public async Task<IHttpActionResult> GetCampaign([FromUri] Guid campaignGuid, [FromUri] string cultureCode)
	{
		return await TranslatingExceptionToHttpStatusAsync(async () =>
		{
			if (!cultureCode.TryParseCultureInfo(out var cultureInfo))
			{
				throw new ValidationException("CultureCode does not match any known culture.");
			}
			
			var campaign = LoadAndAuthorizeCampaign(campaignGuid);

			var getCampaignRequest = new GetCampaignRequest
			{
				Campaign = campaign,
				CultureInfo = cultureInfo
			};

			var campaignResponse = CampaignService.Get(getCampaignRequest);

			var metaMapper = new EntityDataMapper();
			ExpandoObject output = new ExpandoObject();
			// Metadata and built-in properties are written onto the same ExpandoObject, which
			// becomes one flat JSON object.
			output = metaMapper.AddMeta(output, campaignResponse, "campaign", childCount: campaignResponse.ChildrenCount);

			var campaignMapper = new CampaignDataMapper();
			output = campaignMapper.AddBuiltInProperties(output, campaignResponse);

			// Executing the Json result yields the HttpResponseMessage itself, which is then
			// wrapped. GetAll uses the same pattern so it can add headers.
			return new ResponseMessageResult(await Json(output, ViewHelpers.CamelCase).ExecuteAsync(default(CancellationToken)));
		});
	}

	[HttpGet]
	[Route("{cultureCode}")]
	public async Task<IHttpActionResult> GetAll([FromUri] string cultureCode, int limit = 30, int startAt = 0)
	{
		return await TranslatingExceptionToHttpStatusAsync(async () =>
		{
			if (!cultureCode.TryParseCultureInfo(out var cultureInfo))
			{
				throw new ValidationException("CultureCode does not match any known culture.");
			}

			// Important to be first as it must only be executed once and not every time the request is processed
			if (startAt == 0)
			{
				// With limit 30, requests at startAt 0, 30 and 60 normalize only on the first, so
				// the later pages read the order that the first one fixed.
				NormalizeCampaignsPriorityOrderQuery.Execute();
			}

			var getAllCampaignRequest = new GetAllCampaignsRequest()
			{
				Limit = limit,
				Start = startAt,
				CultureInfo = cultureInfo
			};

			// Unlike GetPromotionsByCampaign, limit and startAt reach the service here without
			// range checks.
			GetAllCampaignsResponse result = CampaignService.GetAll(getAllCampaignRequest);

			var output = new List<dynamic>();
			var entityDataMapper = new EntityDataMapper();
			foreach (CampaignResponse campaign in result.Campaigns)
			{
				ExpandoObject campaignPart = new ExpandoObject();
				campaignPart = entityDataMapper.AddMeta(campaignPart, campaign, "campaign", childCount: campaign.ChildrenCount);

				var campaignDataMapper = new CampaignDataMapper();
				campaignPart = campaignDataMapper.AddBuiltInProperties(campaignPart, campaign);

				output.Add(campaignPart);
			}

			var response = await Json(output, ViewHelpers.CamelCase).ExecuteAsync(CancellationToken.None);
			// TotalCount is the service's total, not the page size. For example, limit 30 over 75
			// campaigns returns 30 items with the header value 75.
			response.Headers.Add("X-total-count", result.TotalCount.ToString());
			return new ResponseMessageResult(response);
		});
	}

	[HttpDelete, Route("")]
	public IHttpActionResult Delete([FromBody] IReadOnlyCollection<Guid> guids)
	{
		// Cannot validate model with TranslatingExceptionToHttpStatus as it also validates the request body parameter.
		if (guids == null)
		{
			return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, nameof(guids)));
		}

		return TranslatingExceptionToHttpStatus(() =>
		{
			// Only NotFoundException and UnauthorizedException are recorded per GUID. Any other
			// exception leaves the loop and ends the whole request through the wrapper, so later
			// GUIDs are not processed.
			var operationResults = new List<(OperationResponseStatusCode operationResponseStatusCode, Guid guid, string message)>();

			foreach (var guid in guids)
			{
				try
				{
					DeleteSingle(guid);
					operationResults.Add((OperationResponseStatusCode.Success, guid, string.Empty));
				}
				catch (NotFoundException e)
				{
					operationResults.Add((OperationResponseStatusCode.NotFound, guid, e.Message));
				}
				catch (UnauthorizedException e)
				{
					operationResults.Add((OperationResponseStatusCode.Unauthorized, guid, e.Message));
				}
			}

			var output = new List<OperationResponse>();
			// Successes are listed first and failures after, whatever the input order. Failures
			// carry Guid.Empty, so the message alone identifies the campaign. For example, input
			// [a (missing), b] gives [b success, Empty NotFound "Campaign with GUID a not
			// found."].
			output.AddRange(operationResults.Where(t => t.operationResponseStatusCode == OperationResponseStatusCode.Success)
				.Select(t => OperationResponseMapper.MapTo(t.guid, $"Campaign successfully deleted.", OperationResponseStatusCode.Success)));

			output.AddRange(operationResults.Where(t => t.operationResponseStatusCode != OperationResponseStatusCode.Success)
				.Select(t => OperationResponseMapper.MapTo(Guid.Empty, t.message, t.operationResponseStatusCode)));

			return Json(output, ViewHelpers.CamelCase);
		});
	}

	/// <summary>
	/// Load-and-authorize exceptions propagate to the caller, and the delete request is built only
	/// for a campaign that passed both checks.
	/// </summary>
	private void DeleteSingle(Guid campaignGuid)
	{
		var campaign = LoadAndAuthorizeCampaign(campaignGuid);
		CampaignService.Delete(new DeleteCampaignRequest(campaign));
	}

	[Route("")]
	[HttpPost]
	public IHttpActionResult CreateCampaign([FromBody]CreateCampaignRequest createCampaignRequest)
	{
		return TranslatingExceptionToHttpStatus(() =>
		{
			if (!SecurityService.HasMarketingAccessForAnyProductCatalogGroup())
			{
				throw new UnauthorizedException("User is not authorized to create campaign");
			}

			ValidateCreateCampaignRequest(createCampaignRequest);

			var campaignCreated = CampaignService.Create(createCampaignRequest);

			return Json(new CreateCampaignResponse { Name = campaignCreated.Name, Guid = campaignCreated.Guid });
		});
	} 

	[HttpGet]
	[Route("definitions")]	
	public IHttpActionResult Definitions()
	{
		return Json(new List<Definition>
		{
			new Definition
			{
				Guid = new Guid("044B3896-BE2F-4B94-A800-4D7BE832548E"),
				Name = "CampaignDefinition"
			}
		});
	}

	[HttpGet]
	[Route("definitions/full")]
	public async Task<IHttpActionResult> FullDefinitions()
	{
		return await TranslatingExceptionToHttpStatusAsync(async () =>
		{
			dynamic output = new List<dynamic>();
			// The query result is built by hand with the single campaign definition rather than
			// executed, and CampaignMetaMapper turns it into field dictionaries.
			var queryResult = new EntityDefinitionsAndDefinitionFieldsQueryResult();
			queryResult.Items.Add(new EntityDefinitionsAndDefinitionFieldsQueryResult.Item
			{
				DefinitionName = "CampaignDefinition",
				DefinitionGuid = new Guid("044B3896-BE2F-4B94-A800-4D7BE832548E")
			});
			var metaMapper = new CampaignMetaMapper();
			IList<Dictionary<string, DefinitionField>> campaignMetaDefinition = metaMapper.MapDefinitions(queryResult);

			output.AddRange(campaignMetaDefinition);

			HttpResponseMessage response = await Json(output, ViewHelpers.CamelCase).ExecuteAsync(default(CancellationToken));

			// The output is fixed, so the response is marked public and shared caches may store
			// it.
			response.Headers.CacheControl = new CacheControlHeaderValue
			{
				Public = true
			};

			return new ResponseMessageResult(response);
		});
	}

	/// <summary>
	/// Campaigns flagged Deleted are filtered out, so a soft-deleted campaign gives
	/// NotFoundException rather than a second delete. The access check runs only on a campaign that
	/// was found.
	/// </summary>
	protected virtual Campaign LoadAndAuthorizeCampaign(Guid campaignGuid)
	{
		Campaign campaign = CampaignRepository.SingleOrDefault(x => x.Guid == campaignGuid && !x.Deleted);
		if (campaign == null)
		{
			throw new NotFoundException($"Campaign with GUID {campaignGuid} not found.");
		}

		if (!SecurityService.CanAccessCampaign(campaign))
		{
			throw new UnauthorizedException($"Current user does not have sufficient permissions to delete promotion {campaign.Name} ");
		}

		return campaign;
	}

	/// <summary>
	/// Returns an empty dictionary when the campaign is valid. Otherwise each failure is collected
	/// under its property name, and callers treat any entry as a rejection.
	/// </summary>
	protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(Campaign campaign)
	{
		ValidationResult validationResult = CampaignValidator.Validate(campaign);
		var errors = new Dictionary<string, List<string>>();

		if (!validationResult.IsValid)
		{
			foreach (ValidationFailure error in validationResult.Errors)
			{
				errors.CollectForKey(error.PropertyName, error.ErrorMessage);
			}
		}

		return errors;
	}

	/// <summary>
	/// Checks run in order and the first failure throws, so a request missing both stores and a
	/// name reports only the stores. DateTime.MinValue stands for an unset date. An end equal to
	/// the start passes, because CompareTo returns 0.
	/// </summary>
	protected virtual void ValidateCreateCampaignRequest(CreateCampaignRequest createCampaignRequest)
	{
		if(createCampaignRequest.Stores.IsNullOrEmpty())
		{
			throw new ValidationException("You must select 1 or more stores.");
		}

		if (createCampaignRequest.Name.IsNullOrEmpty())
		{
			throw new ValidationException("Please provide a name for the campaign");
		}

		if (createCampaignRequest.EndDate == DateTime.MinValue)
		{
			throw new ValidationException("Please select an end date");
		}

		if (createCampaignRequest.StartDate == DateTime.MinValue)
		{
			throw new ValidationException("Please select a start date");
		}

		if (createCampaignRequest.EndDate.CompareTo(createCampaignRequest.StartDate) < 0)
		{
			throw new ValidationException("Start date has to be before end date");
		}

	}

	/// <summary>
	/// Returns the promotions that the campaign is connected to.
	/// </summary>
	/// <param name="campaignGuid">The campaign's GUID.</param>
	/// <param name="limit">The limit on promotions returned. Must be a positive number.</param>
	/// <param name="startAt">The number the list is supposed to start at. Must not be negative.</param>
	/// <returns>A list of the campaign's promotions</returns>
	[HttpGet]
	[Route("{campaignGuid:guid}/promotions/{cultureCode?}")]
	public async Task<IHttpActionResult> GetPromotionsByCampaign([FromUri] Guid campaignGuid, [FromUri] string cultureCode, int limit = 30, int startAt = 0)
	{
		if (!cultureCode.TryParseCultureInfo(out var culture))
		{
			return BadRequest($"'Culture code': {cultureCode} is invalid.");
		}
		
		if (limit < 1)
		{
			return BadRequest("The 'limit' cannot be below 1.");
		}

		if (startAt < 0)
		{
			return BadRequest("The 'start at' cannot be below 0.");
		}

		return await TranslatingExceptionToHttpStatusAsync(async () =>
		{
			// The loaded campaign is not used; the call only enforces existence and access before
			// the promotions are read.
			LoadAndAuthorizeCampaign(campaignGuid);

			// Normalize the order because we have to be sure that the priority is conistent.
			// Important to be first as it must only be executed once and not every time the request is processed
			if (startAt == 0)
			{
				NormalizePromotionsPriorityOrderQuery.Execute();
			}

			var getAllPromotionRequest = new GetAllPromotionIdsRequest(campaignGuid, startAt, limit);
			var getAllPromotionIdsResponse = PromotionService.GetPromotionIds(getAllPromotionRequest);
			// Select is lazy, so each promotion is mapped while Json serializes during
			// ExecuteAsync, inside the wrapper. Each one costs two queries and a path lookup.
			IEnumerable<ExpandoObject> dynamicResult = getAllPromotionIdsResponse.PromotionIds.Select(promotion => MapPromotionToExpandoObject(promotion, culture));

			var response = await Json(dynamicResult, ViewHelpers.CamelCase).ExecuteAsync(default(CancellationToken));
			response.Headers.Add("X-total-count", getAllPromotionIdsResponse.TotalCount.ToString());
			return new ResponseMessageResult(response);
		});
	}

	#region Helpers
	/// <summary>
	/// Builds one promotion's JSON object: metadata with its legacy edit links, then built-in
	/// properties, then the dynamic properties for the culture.
	/// </summary>
	private ExpandoObject MapPromotionToExpandoObject(Guid promotionId, CultureInfo culture)
	{
		ExpandoObject output = new ExpandoObject();

		// Query promotion properties
		var promotionBuiltInPropertiesQueryArgs = new CampaignItemBuiltInPropertiesQueryArgs() { CampaignItemGuid = promotionId };
		var promotionBuiltInPropertiesQueryResult = CampaignItemBuiltInPropertiesQuery.Execute(promotionBuiltInPropertiesQueryArgs);

		// Query dynamic properties
		var promotionDynamicPropertiesQueryArgs = new CampaignItemsPropertiesQueryArgs()
		{
			EntityGuids = new List<Guid>() { promotionId },
			CultureCode = (culture == null) ? null : culture.Name
		};
		// A null culture sends a null CultureCode to the dynamic properties query.
		var promotionDynamicPropertiesQueryResult = CampaignItemsPropertiesQuery.Execute(promotionDynamicPropertiesQueryArgs);

		// Assemble return object
		var dataMapper = new EntityDataMapper();
		// Drops the first character of the application path, so "/shop/" becomes "shop/" and the
		// links below are relative to it.
		string appPath = PathService.GetPath().Substring(1);
		string promotionUmbracoUrl = $"{appPath}marketing/editcampaignitem.aspx?id={promotionBuiltInPropertiesQueryResult.Id}&parent={promotionBuiltInPropertiesQueryResult.ParentId}";
		// The promotion's ParentId is used as the campaign id, so the parent link points at the
		// owning campaign's edit page.
		string campaignUmbracoUrl = $"{appPath}marketing/editcampaign.aspx?id={promotionBuiltInPropertiesQueryResult.ParentId}";

		output = dataMapper.AddMeta(output, promotionBuiltInPropertiesQueryResult,
			entityType: "campaignItem",
			legacyUrl: promotionUmbracoUrl,
			legacyParentUrl: campaignUmbracoUrl);

		output = PromotionDataMapper.AddBuiltInProperties(output, promotionBuiltInPropertiesQueryResult);

		// Dynamic properties are added last, after the metadata and built-in properties.
		output = dataMapper.AddProperties(output, promotionDynamicPropertiesQueryResult.Items.ToList());

		return output;
	}
	#endregion Helpers
    }
}
