/*
 * Exposes REST endpoints under Zenvalixapi/v2/stores for listing, reading, creating, updating and
 * deleting stores (ProductCatalogGroup entities), plus listing a store's catalogs and the
 * definitions stores can use. Every service property resolves its collaborator from ObjectFactory
 * or PipelineFactory on each access, so nothing is held between calls. Except Definitions, each
 * action runs its body inside TranslatingExceptionToHttpStatus or its async form, which receives
 * the NotFound, Unauthorized and validation exceptions thrown inside. Updates flow from the
 * request dictionary through UpdateBuiltInProperties, the store validator and
 * UpdateAndValidateUserDefinedProperties to the save pipeline. Reads combine a built-in properties
 * query with an entity properties query and merge both into dynamic objects through the data
 * mappers.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Impl;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Exceptions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Definition = ZenvaLix.EntitiesV2.Definition;
using DefinitionField = ZenvaLix.EntitiesV2.DefinitionField;
using ValidationException = ZenvaLix.Exceptions.ValidationException;

namespace ZenvaLix.SystemHttp.Controllers.v2 {
	[IsAuthenticated]
	[EnsureUserCulture]
	[RoutePrefix("Zenvalixapi/v2/stores")]
	public class ZenvalixStoreController : ZenvalixApiBaseController {
		/// <summary>
		/// Resolved afresh on each get; used to write one user-defined property value per call.
		/// </summary>
		public IUpdateEntityProperty UpdateEntityProperty {
			get { return ObjectFactory.Instance.Resolve<IUpdateEntityProperty>(); }
		}

		/// <summary>
		/// Builds a new pipeline instance named DeleteProductCatalogGroup on every access.
		/// </summary>
		public IPipeline<ProductCatalogGroup> DeleteProductCatalogGroupPipeline {
			get { return PipelineFactory.Create<ProductCatalogGroup>("DeleteProductCatalogGroup"); }
		}

		public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> CatalogGroupsDefinitionsQuery {
			get { return ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>(); }
		}

		public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository {
			get { return ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>(); }
		}

		/// <summary>
		/// The two IQuery&lt;bool&gt; services share a type and are told apart only by their
		/// registration names.
		/// </summary>
		public IQuery<bool> NormalizeCatalogsSortOrderQuery {
			get { return ObjectFactory.Instance.Resolve<IQuery<bool>>("NormalizeCatalogSortOrderQuery"); }
		}

		public IQuery<bool> NormalizeCategorySortOrderQuery {
			get { return ObjectFactory.Instance.Resolve<IQuery<bool>>("NormalizeCategorySortOrderQuery"); }
		}

		public ISecurityService SecurityService {
			get { return ObjectFactory.Instance.Resolve<ISecurityService>(); }
		}

		public IUserService UserService {
			get { return ObjectFactory.Instance.Resolve<IUserService>(); }
		}

		public ICreateStore StoreCreator {
			get { return ObjectFactory.Instance.Resolve<ICreateStore>(); }
		}

		public IQuery<CatalogsQueryArgs, CatalogsQueryResult> CatalogsQuery {
			get { return ObjectFactory.Instance.Resolve<IQuery<CatalogsQueryArgs, CatalogsQueryResult>>(); }
		}

		public IQuery<ProductCatalogGroupsBuiltInPropertiesQueryArgs, ProductCatalogGroupsBuiltInPropertiesQueryResult>
			ProductCatalogGroupsBuiltinPropertiesQuery {
			get {
				return ObjectFactory.Instance
					.Resolve<IQuery<ProductCatalogGroupsBuiltInPropertiesQueryArgs,
						ProductCatalogGroupsBuiltInPropertiesQueryResult>>();
			}
		}

		public IQuery<ProductCatalogGroupBuiltInPropertiesQueryArgs, ProductCatalogGroupBuiltInPropertiesQueryResult>
			ProductCatalogGroupBuiltinPropertiesQuery {
			get {
				return ObjectFactory.Instance
					.Resolve<IQuery<ProductCatalogGroupBuiltInPropertiesQueryArgs,
						ProductCatalogGroupBuiltInPropertiesQueryResult>>();
			}
		}

		public IQuery<EntitiesPropertiesQueryArgs, EntitiesPropertiesQueryResult> EntitiesPropertiesQuery {
			get { return ObjectFactory.Instance.Resolve<IQuery<EntitiesPropertiesQueryArgs, EntitiesPropertiesQueryResult>>(); }
		}

		public IQuery<EntityDefinitionsAndDefinitionFieldsQueryArgs, EntityDefinitionsAndDefinitionFieldsQueryResult> DefinitionsQuery {
			get {
				return ObjectFactory.Instance
					.Resolve<IQuery<EntityDefinitionsAndDefinitionFieldsQueryArgs, EntityDefinitionsAndDefinitionFieldsQueryResult>>();
			}
		}

		public ILocalizationContext LocalizationContext {
			get { return ObjectFactory.Instance.Resolve<ILocalizationContext>(); }
		}

		public IRepository<Definition> DefinitionRepository {
			get { return ObjectFactory.Instance.Resolve<IRepository<Definition>>(); }
		}

		public IRepository<Currency> CurrencyRepository {
			get { return ObjectFactory.Instance.Resolve<IRepository<Currency>>(); }
		}

		public IRepository<EmailProfile> EmailProfileRepository {
			get { return ObjectFactory.Instance.Resolve<IRepository<EmailProfile>>(); }
		}

		public IRepository<OrderNumberSerie> OrderNumberSerieRepository {
			get { return ObjectFactory.Instance.Resolve<IRepository<OrderNumberSerie>>(); }
		}

		public AbstractValidator<ProductCatalogGroup> StoreValidator {
			get { return ObjectFactory.Instance.Resolve<AbstractValidator<ProductCatalogGroup>>(); }
		}

		/// <summary>
		/// Builds the save pipeline by name on each access; both Create and Update run the store
		/// through it.
		/// </summary>
		public IPipeline<ProductCatalogGroup> SaveProductCatalogGroupPipeline {
			get { return PipelineFactory.Create<ProductCatalogGroup>("SaveProductCatalogGroup"); }
		}

		/// <summary>
		/// Checks each entry of data as a user-defined field of the store's definition and writes
		/// it, adding messages to the passed-in validationErrors dictionary and returning that same
		/// dictionary. Each entry must carry a guid naming the definition field, and may carry
		/// selected ids and a value. A field is written only when the dictionary holds no errors at
		/// that point, including errors already placed there by built-in validation, so any earlier
		/// error stops all writes.
		/// </summary>
		protected virtual IEnumerable<KeyValuePair<string, List<string>>> UpdateAndValidateUserDefinedProperties(
			string cultureCode, Dictionary<string, JToken> data, ProductCatalogGroup store,
			Dictionary<string, List<string>> validationErrors) {
			foreach (KeyValuePair<string, JToken> prop in data) {
				string key = prop.Key;
				// The guid token must parse as a Guid; a missing or malformed guid throws here.
				var fieldGuid = new Guid(prop.Value["guid"].ToString());
				JArray selected = prop.Value["selected"] != null ? prop.Value["selected"].ToObject<JArray>() : new JArray();
				JToken value = prop.GetUnparsedValue()["value"];
				DefinitionField definitionField = store.Definition.GetDefinitionFields().OfType<DefinitionField>().Single(df =>
					df.Guid == fieldGuid);
				if (definitionField == null) continue;

				// A non-nullable field passes when it has a non-empty value or at least one
				// selected id; for example value "" with selected ["a"] is accepted.
				if (definitionField.DataType.Nullable == false) {
					if ((value == null || value.ToString() == "")) {
						if (!selected.Any()) {
							validationErrors.CollectForKey(key, "'" + key + "' must have a value");
						}
					}
				}

				// The pattern is checked only when one is set and regex validation is switched on
				// for the field's data type.
				if (!string.IsNullOrWhiteSpace(definitionField.DataType.ValidationExpression) &&
				    definitionField.DataType.RegexValidationEnabled) {
					var regex = new Regex(definitionField.DataType.ValidationExpression);
					if (!regex.IsMatch(value.ToString())) {
						validationErrors.CollectForKey(key, "'" + key + "' does not have a valid format");
					}
				}

				//if there are basic validation errors - return them
				if (validationErrors.Any()) {
					return validationErrors;
				}

				// Multilingual fields need the culture code from the route; other fields are
				// stored with a null culture code.
				if (definitionField.Multilingual) {
					if (cultureCode == null) {
						throw new ValidationException("cultureCode must be given when updating multilingual properties");
					}
				} else {
					cultureCode = null;
				}
				string currentCultureCode = cultureCode;
				IList<string> selectedIds = selected != null ? selected.Select(token => token.ToString()).ToList() : new List<string>();

				// Each field is written straight away through UpdateEntityProperty rather than on
				// the store object, before the save pipeline runs in Update.
				UpdateEntityProperty.Update(new UpdateEntityPropertyArgs {
					Selected = selectedIds,
					Value = value != null ? value.ToString() : null,
					CultureCode = currentCultureCode,
					EntityGuid = store.Guid,
					DefinitionFieldGuid = definitionField.Guid
				});
			}
			return validationErrors;
		}

		/// <summary>
		/// Copies the built-in keys of the request onto the store. Plain fields read the field's
		/// value token; reference fields read the first entry of its selected array as a Guid and
		/// load the matching entity, where Single demands exactly one match.
		/// </summary>
		protected virtual void UpdateBuiltInProperties(ProductCatalogGroup store, string cultureCode,
			Dictionary<string, JToken> request) {
			request.Consume("name", field => { store.Name = field["value"].ToString(); });
			request.Consume("definition",
				field => {
					store.Definition =
						DefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single();
				});
			request.Consume("domain", field => { store.DomainId = field["selected"][0].ToString() ?? ""; });
			request.Consume("description", field => { store.Description = field["value"].ToString(); });
			request.Consume("currency",
				field => {
					store.Currency = CurrencyRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single();
				});
			request.Consume("emailProfile",
				field => {
					store.EmailProfile =
						EmailProfileRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single();
				});
			request.Consume("orderNumberSeries",
				field => {
					store.OrderNumberSerie =
						OrderNumberSerieRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single();
				});
			request.Consume("createCustomersAsMembers",
				field => { store.CreateCustomersAsMembers = field["value"].ToObject<bool>(); });
			request.Consume("memberGroup",
				field => {
					// A null first selected entry stores -1 for the member group, and likewise for
					// the member type below.
					store.MemberGroupId = (field["selected"][0] != null ? field["selected"][0].ToString() : "-1");
				});
			request.Consume("memberType",
				field => {
					store.MemberTypeId = (field["selected"][0] != null ? field["selected"][0].ToString() : "-1");
				});
			request.Consume("deleted", field => { store.Deleted = field["value"].ToObject<bool>(); });
		}

		/// <summary>
		/// Runs the resolved FluentValidation validator over the whole store, so errors can concern
		/// properties the request did not touch.
		/// </summary>
		protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(ProductCatalogGroup store,
			String cultureCode) {
			ValidationResult validationResult = StoreValidator.Validate(store);
			return MapValidationErrors(cultureCode, validationResult);
		}

		/// <summary>
		/// Groups failures by property name, so two failures on Name give one key holding two
		/// messages; a valid result gives an empty dictionary.
		/// </summary>
		protected virtual Dictionary<string, List<string>> MapValidationErrors(string cultureCode, ValidationResult result) {
			var validationErrors = new Dictionary<string, List<string>>();
			if (!result.IsValid) {
				foreach (ValidationFailure item in result.Errors) {
					validationErrors.CollectForKey(item.PropertyName, item.ErrorMessage);
				}
			}
			return validationErrors;
		}

		/// <summary>
		/// When the catalog normalization query returns true, the store is reloaded by Id so the
		/// caller works with the stored state; category normalization runs in every case and its
		/// result is not used.
		/// </summary>
		protected virtual ProductCatalogGroup NormalizeAllSortOrders(ProductCatalogGroup store,
			IRepository<ProductCatalogGroup> storeRepository) {
			if (NormalizeCatalogsSortOrderQuery.Execute()) {
				store = storeRepository.Get(store.Id);
			}

			NormalizeCategorySortOrderQuery.Execute();
			return store;
		}

		/// <summary>
		/// Returns the store with the given GUID only when it exists and the current user may
		/// delete stores; otherwise throws NotFoundException or UnauthorizedException.
		/// </summary>
		protected virtual ProductCatalogGroup LoadAndAuthorizeStore(Guid storeGuid) {
			var store = ProductCatalogGroupRepository.SingleOrDefault(x => x.Guid == storeGuid);
			if (store == null)
				throw new NotFoundException(string.Format("Store with GUID {0} not found.", storeGuid));

			if (!SecurityService.CanDeleteProductCatalogGroup())
				throw new UnauthorizedException(
					"Current user does not have sufficient permissions to delete store: " + store.Name + ".");

			return store;
		}

		/// <summary>
		/// Returns the name and GUID of each store the security service lists for the current user,
		/// with no paging.
		/// </summary>
		[RouteAttribute("shallow")]
		[HttpGet]
		public IHttpActionResult GetStores() {
			return TranslatingExceptionToHttpStatus(() => {
				IEnumerable<GetStoresResponse> stores = SecurityService
					.GetProductCatalogGroups()
					.Select(x => new GetStoresResponse {
						Name = x.Name,
						Guid = x.Guid,
					});

				return Json(stores);
			});
		}

		/// <summary>
		/// Creates a new store, saves it and grants permission on it.
		/// </summary>
		[RouteAttribute("")]
		[HttpPost]
		public IHttpActionResult Create([FromBody] CreateStoreRequest createStoreRequest) {
			return TranslatingExceptionToHttpStatus(() => {
				ProductCatalogGroup store = StoreCreator.CreateNewStore(new CreateStoreRequest {
					Name = createStoreRequest.Name,
					DefinitionGuid = createStoreRequest.DefinitionGuid,
					DomainId = createStoreRequest.DomainId == Guid.Empty.ToString() ? null : createStoreRequest.DomainId
				});
				SaveProductCatalogGroupPipeline.Execute(store);
				// Permission is assigned after the save pipeline has run on the store.
				SecurityService.AssignPermissionForStore(store);

				return Json(new CreateStoreResponse {
					Guid = store.Guid,
					Name = store.Name
				});
			});
		}

		/// <summary>
		/// Applies a partial update keyed by property name. Validation errors on keys the client
		/// sent make the call fail with DetailedValidationException, and nothing is saved. Errors
		/// only on other keys still let the store be saved and are then returned as a camel-cased
		/// JSON body instead of an empty OK.
		/// </summary>
		[HttpPatch]
		[RouteAttribute("{storeGuid:guid}/{cultureCode}")]
		public IHttpActionResult Update([FromUri] Guid storeGuid, [FromUri] string cultureCode,
			[FromBody] Dictionary<string, JToken> request) {
			return TranslatingExceptionToHttpStatus<IHttpActionResult>(() => {
				if (string.IsNullOrWhiteSpace(cultureCode)) {
					throw new NotFoundException("Culture code must be given");
				}

				// Taken before the built-in properties are applied, so it holds the keys exactly
				// as sent.
				string[] submittedProperties = request.Keys.ToArray();
				ProductCatalogGroup store = ProductCatalogGroupRepository.Select(x => x.Guid == storeGuid).FirstOrDefault();
				// A deleted store is found only when the request carries a deleted key, which lets
				// a client change the deleted flag of a deleted store.
				if (store == null || (store.Deleted && !request.ContainsKey("deleted"))) {
					throw new NotFoundException(String.Format("Store with GUID {0} not found or has been deleted.", storeGuid));
				}

				if (!SecurityService.UserCanAccess(store)) {
					throw new UnauthorizedException("Current user does not have sufficient permissions to access store: " +
					                                store.Name + ".");
				}

				UpdateBuiltInProperties(store, cultureCode, request);
				Dictionary<string, List<string>> buildInValidationErrors = ValidateBuiltInProperties(store, cultureCode);

				// User-defined properties exist only through a definition, so a store without one
				// skips this step.
				if (store.Definition != null) {
					var userDefinedValidationErrors = UpdateAndValidateUserDefinedProperties(cultureCode, request, store,
						buildInValidationErrors);
					//This will sum the keys and aggregate the values of both dictionaries with assumption of unique keys.
					buildInValidationErrors =
						buildInValidationErrors.Union(userDefinedValidationErrors).ToDictionary(k => k.Key, v => v.Value);
				}

				// Keys compare without case, so a validator key Name matches a submitted name. For
				// example, sending only name while Currency fails saves the store and returns the
				// Currency error; a failure on Name throws instead.
				if (buildInValidationErrors.Keys.Intersect(submittedProperties, StringComparer.OrdinalIgnoreCase).Any()) {
					throw new DetailedValidationException(buildInValidationErrors);
				}

				SaveProductCatalogGroupPipeline.Execute(store);
				if (buildInValidationErrors.Any()) {
					return Json(buildInValidationErrors, ViewHelpers.CamelCase);
				}

				return Ok();
			});
		}

		/// <summary>
		/// Lists stores for the current user one page at a time, 30 from index 0 by default and
		/// filtered by searchTerm, each with its built-in and user-defined properties.
		/// </summary>
		[RouteAttribute("{cultureCode?}")]
		[HttpGet]
		public async Task<IHttpActionResult> GetStores([FromUri] string cultureCode, int? limit = 30, int? startAt = default,
			String searchTerm = "") {
			return await TranslatingExceptionToHttpStatusAsync(async () => {
				// The GUIDs of the stores the security service lists limit which rows the query
				// may return.
				IList<ProductCatalogGroup> groups = SecurityService.GetProductCatalogGroups();
				List<Guid> groupGuids = groups.Select(x => x.Guid).ToList();
				ProductCatalogGroupsBuiltInPropertiesQueryResult catalogGroupsBuiltInPropertiesQueryResult =
						ProductCatalogGroupsBuiltinPropertiesQuery.Execute(new ProductCatalogGroupsBuiltInPropertiesQueryArgs {
							CultureCode = cultureCode, 
							Limit = limit ?? 30,
							StartAtIndex = startAt ?? 0,
							SearchTerm = searchTerm, 
							ProductCatalogGroupGuids = groupGuids
						});
				
				// Rows are checked again per GUID, so a page can hold fewer than limit items.
				IEnumerable<ProductCatalogGroupBase> stores = catalogGroupsBuiltInPropertiesQueryResult.Items.Where(x => SecurityService.UserCanAccess(x.Guid));

				// One query loads the properties of all stores on the page; below they are split
				// by entity GUID.
				EntitiesPropertiesQueryResult entitiesPropertiesQueryResult =
					EntitiesPropertiesQuery.Execute(new EntitiesPropertiesQueryArgs {
						EntityGuids = stores.Select(x => x.Guid).ToList(),
						CultureCode = cultureCode
					});
				// Add data
				var mapper = new EntityDataMapper();
				var responseModels = new List<object>();
				// Each store becomes a dynamic object built in three steps: meta data, built-in
				// properties, then its own user-defined properties.
				foreach (ProductCatalogGroupBase store in stores) {
					dynamic storeResult = mapper
						.AddMeta(new ExpandoObject(), store, "productCatalogGroup");

					// Add built-in properties and properties
					storeResult = new StoreDataMapper()
						.AddBuiltInProperties(storeResult, store);
					storeResult = mapper
						.AddProperties(storeResult, entitiesPropertiesQueryResult.Items.Where(x => x.EntityGuid == store.Guid).ToList());

					responseModels.Add((object)storeResult);
				}

				HttpResponseMessage stuff = await Json(responseModels, ViewHelpers.CamelCase).ExecuteAsync(new System.Threading.CancellationToken());

				// X-total-count counts every store the security service lists, regardless of the
				// search; X-result-count is the query's count of search matches.
				stuff.Headers.Add("X-total-count", groupGuids.Count.ToString());
				stuff.Headers.Add("X-result-count", catalogGroupsBuiltInPropertiesQueryResult.SearchResultCount.ToString());
				return new ResponseMessageResult(stuff);
			});
		}

		/// <summary>
		/// Returns one store shaped like an item of the paged list.
		/// </summary>
		[RouteAttribute("{storeGuid:guid}/{cultureCode?}")]
		[HttpGet]
		public async Task<IHttpActionResult> GetStoreDetails([FromUri] Guid storeGuid, [FromUri] string cultureCode) {
			return await TranslatingExceptionToHttpStatusAsync(async () => {
				var store = ProductCatalogGroupBuiltinPropertiesQuery.Execute(new ProductCatalogGroupBuiltInPropertiesQueryArgs {
					StoreGuid = storeGuid
				});

				if (!SecurityService.UserCanAccess(store.Guid))
					throw new UnauthorizedException("Current user does not have sufficient permissions to access store: " +
					                                store.Name + ".");

				EntitiesPropertiesQueryResult queryResult = EntitiesPropertiesQuery.Execute(new EntitiesPropertiesQueryArgs {
					EntityGuids = new List<Guid> {
						storeGuid
					},
					CultureCode = cultureCode
				});

				// Add data
				var mapper = new EntityDataMapper();
				dynamic storeResult = mapper.AddMeta(new ExpandoObject(), store, "productCatalogGroup");

				// Add built-in properties and properties
				storeResult = new StoreDataMapper()
					.AddBuiltInProperties(storeResult, store);
				storeResult = mapper
					.AddProperties(storeResult, queryResult.Items.Where(x => x.EntityGuid == store.Guid).ToList());

				return new ResponseMessageResult(
					await Json(storeResult, ViewHelpers.CamelCase).ExecuteAsync(new System.Threading.CancellationToken()));
			});
		}

		/// <summary>
		/// Deletes the store through the delete pipeline; the caller needs delete permission.
		/// </summary>
		[RouteAttribute("{storeGuid:guid}")]
		[HttpDelete]
		public IHttpActionResult DeleteStore([FromUri] Guid storeGuid) {
			return TranslatingExceptionToHttpStatus<IHttpActionResult>(() => {
				ProductCatalogGroup store = LoadAndAuthorizeStore(storeGuid);

				// A store that is already deleted yields 304 Not Modified, and the pipeline is not
				// run again.
				if (store.Deleted) {
					return ResponseMessage(Request.CreateResponse(HttpStatusCode.NotModified));
				}

				DeleteProductCatalogGroupPipeline.Execute(store);

				return Ok();
			});
		}

		/// <summary>
		/// Lists a store's catalogs in the current user's culture, 30 per page by default.
		/// </summary>
		[RouteAttribute("{storeGuid:guid}/catalogs")]
		[HttpGet]
		public async Task<IHttpActionResult> GetCatalogs([FromUri] Guid storeGuid, [FromUri] int? limit = 30,
			[FromUri] int? startAt = default) {
			return await TranslatingExceptionToHttpStatusAsync(async () => {
				string currentUserCultureCode = UserService.GetCurrentUserCulture().ToString();

				CatalogsQueryResult queryResult;
				// The lookup, normalization and query share one transaction; the early not-found
				// return leaves the scope without Complete, so the transaction is not committed.
				using (var transaction = new TransactionScope()) {
					var store = ProductCatalogGroupRepository.SingleOrDefault(x => x.Guid == storeGuid && !x.Deleted);

					if (store == null) {
						return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, string.Format("Store with GUID {0} not found", storeGuid)));
					}

					// Sort orders are normalized only when startAt is omitted, so paging through
					// later pages reads the order as it stands.
					if (startAt == null) {
						store = NormalizeAllSortOrders(store, ProductCatalogGroupRepository);
					}

					queryResult = CatalogsQuery.Execute(new CatalogsQueryArgs {
						CultureCode = currentUserCultureCode,
						ProductCatalogGroupId = store.ProductCatalogGroupId,
						Limit = limit ?? 30,
						StartIndex = startAt ?? 0
					});
					transaction.Complete();
				}

				// Catalogs the user may not access are dropped after paging, so X-total-count
				// below can exceed the number of items sent.
				IEnumerable<GetCatalogsResponse> responseItems = queryResult.Items
					.Where(x => SecurityService.UserCanAccess(x.Guid))
					.Select(item => new GetCatalogsResponse {
						Guid = item.Guid,
						Name = item.DisplayName,
						SortOrder = item.SortOrder,
						HasChildren = item.HasChildren,
						NodeType = "productCatalog"
					});

				HttpResponseMessage stuff = await Json(responseItems).ExecuteAsync(new System.Threading.CancellationToken());
				stuff.Headers.Add("X-total-count", queryResult.TotalCount.ToString());
				return new ResponseMessageResult(stuff);
			});
		}
		
		/// <summary>
		/// Returns the name and GUID of each definition of type Product Catalog Groups. Unlike the
		/// other actions, its body is not wrapped in the exception translator.
		/// </summary>
		[HttpGet]
		[RouteAttribute("definitions")]
		public async Task<IHttpActionResult> Definitions() {
			IEnumerable<Models.Definition> catalogGroupsDefinitions = CatalogGroupsDefinitionsQuery
				.Execute(new DefinitionsForTypeQueryArgs { Type = "Product Catalog Groups" })
				.Items
				.Select(x => new Models.Definition {
					Name = x.Name,
					Guid = x.Guid,
				});

			return Json(catalogGroupsDefinitions);
		}

		/// <summary>
		/// Returns the Product Catalog Groups definitions with their fields in the current culture,
		/// mapped by StoreMetaMapper.
		/// </summary>
		[HttpGet]
		[RouteAttribute("definitions/full")]
		public async Task<IHttpActionResult> FullDefinitions() {
			return await TranslatingExceptionToHttpStatusAsync(async () => {
				var fullDefinitions = new List<object>();
				EntityDefinitionsAndDefinitionFieldsQueryResult entityDefinitionsQueryResult = DefinitionsQuery.Execute(
					new EntityDefinitionsAndDefinitionFieldsQueryArgs {
						CultureCode = LocalizationContext.CurrentCultureCode,
						DefinitionTypeName = "Product Catalog Groups"
					});

				// Add definition
				IList<Dictionary<string, Models.DefinitionField>> definitionItems =
					new StoreMetaMapper().MapDefinitions(entityDefinitionsQueryResult);

				// Each definition dictionary is added as one element of the response list.
				fullDefinitions.AddRange((dynamic)definitionItems);

				var response = await Json(fullDefinitions, ViewHelpers.CamelCase).ExecuteAsync(new System.Threading.CancellationToken());
				// Marks the response as publicly cacheable.
				response.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue() {
					Public = true
				};
				return new ResponseMessageResult(response);
			});
		}
	}
}
