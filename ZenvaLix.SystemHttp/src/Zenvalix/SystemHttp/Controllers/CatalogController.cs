/*
 * A Web API controller under zenvalixapi/catalogs that lists a catalog's categories, returns
 * catalog details, price groups and definitions, and deletes, reorders and creates catalogs. Every
 * dependency is a property that resolves from ObjectFactory or PipelineFactory on each access, so
 * nothing is held between calls. Create and delete check permission through ISecurityService
 * before running their save or delete pipeline. The protected virtual helpers let a subclass
 * change the price-group check, the defaults of a new catalog and the response mapping.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
	using System;
	using System.Linq;
	using System.Net;
	using System.Net.Http;
	using System.Threading.Tasks;
	using System.Web.Http;
	using System.Web.Http.Results;
	using Attributes;
	using Catalog;
	using Catalog.Models;
	using EntitiesV2;
	using EntitiesV2.Factories;
	using ZenvaLix.Infrastructure;
	using ZenvaLix.Exceptions;
	using Models;
	using ZenvaLix.Pipelines;
	using Security.Default;
	using Security;

	/// <summary>
	/// Every action needs a signed-in user. Finer permission checks happen inside the actions
	/// through ISecurityService.
	/// </summary>
	[IsAuthenticated]
	[RoutePrefix("zenvalixapi/catalogs")]
	public class CatalogController : ApiController
	{
		/// <summary>
		/// Each pipeline property creates a new pipeline by its registered name every time it is
		/// read.
		/// </summary>
		public IPipeline<ProductCatalog> DeleteProductCatalogPipeline => PipelineFactory.Create<ProductCatalog>("DeleteProductCatalog");
		public IPipeline<ProductCatalogGroup> SaveProductCatalogGroup => PipelineFactory.Create<ProductCatalogGroup>("SaveProductCatalogGroup");
		public IPipeline<ProductCatalog> SaveProductCatalogPipeline => PipelineFactory.Create<ProductCatalog>("SaveProductCatalog");

		public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery =>
			ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>();
		
		public ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();

		[HttpGet]
		[Route("{catalogGuid:guid}/categories")]
		public async Task<IHttpActionResult> GetCategories([FromUri] Guid catalogGuid, [FromUri] int? limit = 30, [FromUri] Guid? marker = null)
		{
			CategoriesQueryResult categories;

			// The lookup, the access check and the category query share one transaction scope. The
			// early 403 return disposes the scope without Complete, so the transaction rolls back.
			using (var tran = new System.Transactions.TransactionScope())
			{
				var foundCatalog = ProductCatalogRepository.Select(x => x.Guid == catalogGuid).First();

				if (!SecurityService.UserCanAccess(foundCatalog))
				{
					return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, "Current user is not allowed to access this catalog"));
				}

				// ToString on the culture gives its name, for example "en-US", which is passed to
				// the query as the culture code.
				var cultureCode = UserService.GetCurrentUserCulture().ToString();

				categories = CategoriesQuery.Execute(new CategoriesQueryArgs
				{
					CultureCode = cultureCode,
					ProductCatalogId = foundCatalog.ProductCatalogId,
					Limit = limit ?? 30,
					Marker = marker
				});

				tran.Complete(); 
			}

			// The mapping runs after the scope has completed and reads only the returned items.
			// Every item is tagged with the NodeType "productCategory".
			var payLoad = Json(categories.Items.Select(item => new GetCategoriesResponse
			{
				Guid = item.Guid,
				Name = item.DisplayName,
				SortOrder = item.SortOrder,
				HasChildren = item.HasChildren,
				NodeType = "productCategory"
			}));
			// The JSON result is executed here to get the response message, so a header can be
			// added. X-total-count carries the query's TotalCount, not the number of items on this
			// page.
			var responseMessageLegacy = await payLoad.ExecuteAsync(new System.Threading.CancellationToken());
			responseMessageLegacy.Headers.Add("X-total-count", categories.TotalCount.ToString());
			return new ResponseMessageResult(responseMessageLegacy);
		}

		public ZenvaLix.EntitiesV2.IRepository<ZenvaLix.EntitiesV2.ProductCatalog> ProductCatalogRepository
		{
			get { return ObjectFactory.Instance.Resolve<ZenvaLix.EntitiesV2.IRepository<ZenvaLix.EntitiesV2.ProductCatalog>>(); }
		}

		public ZenvaLix.Catalog.ISortProductCatalogs SortProductCatalogs
		{
			get { return ObjectFactory.Instance.Resolve<ZenvaLix.Catalog.ISortProductCatalogs>(); }
		}

		public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> ProductCatalogDefinitionsQuery =>
			ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();

		public IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult> PriceGroupsQuery =>
			ObjectFactory.Instance.Resolve<IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult>>();

		public IQuery<ProductCatalogPropertiesQueryArgs, ProductCatalogPropertiesQueryResult> ProductCatalogPropertiesQuery
		{
			get { return ObjectFactory.Instance.Resolve<IQuery<ProductCatalogPropertiesQueryArgs, ProductCatalogPropertiesQueryResult>>(); }
		}

		public ZenvaLix.Security.IUserService UserService
		{
			get { return ObjectFactory.Instance.Resolve<ZenvaLix.Security.IUserService>(); }
		}

		public ISortProductCatalogs CatalogSorter => ObjectFactory.Instance.Resolve<ISortProductCatalogs>();

		[Route("details/{catalogGuid:guid}/{cultureCode}")]
		[HttpGet]
		public IHttpActionResult ProductCatalogDetails([FromUri] Guid catalogGuid, [FromUri] string cultureCode)
		{
			// cultureCode comes from the route as given and is passed unchanged to the properties
			// query.
			var queryArgs = new ProductCatalogPropertiesQueryArgs
			{
				ProductCatalogGuid = catalogGuid,
				CultureCode = cultureCode
			};
			var queryResults = ProductCatalogPropertiesQuery.Execute(queryArgs);
			// A null result ends the request with an error response before mapping, which would
			// otherwise dereference it.
			if (queryResults == null)
			{
				return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError,
					$"Product catalog with GUID {catalogGuid} not found or has been deleted."));
			}
			var response = MapProductCatalogPropertiesQueryResultToDto(queryResults);
			return Json(response);
		}

		[Route("pricegroups/{productCatalogGuid:guid}")]
		[HttpGet]
		public IHttpActionResult PriceGroups([FromUri] Guid productCatalogGuid)
		{
			var queryArgs = new PriceGroupsQueryArgs
			{
				ProductCatalogGuid = productCatalogGuid
			};

			var results = PriceGroupsQuery.Execute(queryArgs);
			if (results == null)
			{
				return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError,
					$"Product Catalog with GUID {productCatalogGuid} not found or the current user has no permissions to access it."));
			}

			// Only the name and guid of each price group are returned. The Select is enumerated
			// when Json serializes the response.
			var response = results.Items.Select(x => new CatalogPriceGroup
			{
				Name = x.Name,
				Guid = x.Guid,
			});

			return Json(response);
		}

		[Route("definitions")]
		[HttpGet]
		public IHttpActionResult ProductCatalogDefinitions()
		{
			// Definitions are looked up by the fixed type name "Product Catalogs", so the stored
			// definition type must match this text exactly.
			var queryResult = ProductCatalogDefinitionsQuery.Execute(new DefinitionsForTypeQueryArgs {Type = "Product Catalogs"});

			var results = queryResult.Items;
			var response = results.Select(x => new ProductCatalogDefinition
			{
				Name = x.Name,
				Guid = x.Guid,
			});

			return Json(response);
		}

		[Route("{catalogGuid:guid}")]
		[HttpDelete]
		public IHttpActionResult DeleteCatalog([FromUri] Guid catalogGuid)
		{
			var catalog = ProductCatalogRepository.SingleOrDefault(x => x.Guid == catalogGuid);
			
			if (catalog == null)
			{
				return ResponseMessage(Request.CreateErrorResponse(
						HttpStatusCode.InternalServerError,
						$"Product catalog with GUID {catalogGuid} not found"));
			}

			// Delete permission is checked against the catalog's store, its ProductCatalogGroup,
			// not against the catalog itself.
			var isAdmin = SecurityService.CanDeleteProductCatalog(catalog.ProductCatalogGroup);

			if (!isAdmin)
			{
				return ResponseMessage(
					Request.CreateErrorResponse(
						HttpStatusCode.Forbidden,
						$"Current user has no permission to delete a product catalog {catalog.Name} from store {catalog.ProductCatalogGroup.Name}"));
			}

			// The delete pipeline removes the catalog. The action then answers 200 with no body.
			DeleteProductCatalogPipeline.Execute(catalog);

			return Ok();
		}

		[Route("{catalogGuid:guid}")]
		[HttpPatch]
		public IHttpActionResult PatchCatalog([FromUri] Guid catalogGuid, [FromBody] UpdateCatalogRequest request)
		{
			// A NotFoundException or UnauthorizedException raised while sorting or saving becomes
			// a 404 or a 403. Any other exception propagates.
			try
			{
				// Only catalogs not flagged Deleted are considered. After sorting, the catalog's
				// store, not the catalog, is passed to the save pipeline.
				var productCatalog = ProductCatalogRepository.Select(x => x.Guid == catalogGuid && !x.Deleted).FirstOrDefault();

				productCatalog = SortProductCatalogs.Sort(productCatalog, request.SortOrder);

				SaveProductCatalogGroup.Execute(productCatalog.ProductCatalogGroup);
			}
			catch (NotFoundException e)
			{
				return ResponseMessage(
					Request.CreateErrorResponse(
						HttpStatusCode.NotFound,
						e.Message));
			}
			catch (UnauthorizedException e)
			{
				return ResponseMessage(
					Request.CreateErrorResponse(
						HttpStatusCode.Forbidden,
						e.Message));
			}

			return Ok();
		}

		[Route("")]
		[HttpPost]
		public IHttpActionResult CreateCatalog([FromBody] Models.CreateCatalogRequest createCatalogRequest)
		{
			var catalogGroupRepository = ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>();
			// A deleted store counts as missing.
			var store = catalogGroupRepository.SingleOrDefault(x => x.Guid == createCatalogRequest.StoreGuid && !x.Deleted);

			// The checks run in a fixed order: store, permission, duplicate name, price group. The
			// first one that fails decides the response.
			if (store == null)
			{
				return
					ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound,
						$"Store with GUID {createCatalogRequest.StoreGuid} not found"));
			}

			var canCreate = ObjectFactory.Instance.Resolve<ISecurityService>().CanCreateProductCatalog(store);

			if (!canCreate)
			{
				return
					ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden,
						$"Current user has no permission to create a Catalog {createCatalogRequest.Name} under the Store {store.Name}"));
			}

			// Names are compared with exact, case-sensitive equality, and only against the store's
			// catalogs not flagged Deleted. For example, "Main" and "main" can both exist.
			if (store.ProductCatalogs.Any(x => x.Name == createCatalogRequest.Name && !x.Deleted))
			{
				return
					ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound,
						$"Catalog with name {createCatalogRequest.Name} already exists on Store {store.Name}"));
			}

			if (!DefaultPriceGroupExists())
			{
				return
					ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound,
						$"There is no PriceGroup in the database, you must create one to be able to create Catalog"));
			}

			// The catalog is built with defaults and placed in sort order before it is saved, so
			// the save pipeline receives the catalog with its SortOrder already set.
			var newCatalog = GetNewCatalogWithDefaults(store, createCatalogRequest.Name);

			SortProductCatalogs.Sort(newCatalog, createCatalogRequest.SortOrder);

			SaveProductCatalogPipeline.Execute(newCatalog);

			// The response is built from the saved catalog object, so Guid and SortOrder are the
			// values set on it by the sorter and the pipeline. HasChildren is always false here.
			return Json(GetCreateCatalogResponse(newCatalog));
		}

		/// <summary>
		/// This method is virtual, so a subclass can change what counts as an existing price group.
		/// </summary>
		protected virtual bool DefaultPriceGroupExists()
		{
			var priceGroup = ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>().SingleOrDefault(x => !x.Deleted);
			return priceGroup != null;
		}

		protected virtual ProductCatalog GetNewCatalogWithDefaults(ProductCatalogGroup store, string catalogName)
		{
			// The factory is created directly on each call rather than resolved from the
			// container.
			var productCatalogFactory = new ProductCatalogFactory();

			return productCatalogFactory.NewWithDefaults(store, catalogName);
		}

		protected virtual CreateCatalogResponse GetCreateCatalogResponse(ProductCatalog catalog)
		{
			return new CreateCatalogResponse
			{
				Name = catalog.Name,
				Guid = catalog.Guid,
				SortOrder = catalog.SortOrder,
				HasChildren = false
			};
		}

		/// <summary>
		/// Copies the query result field by field. DefaultPriceGroup is dereferenced without a
		/// check, so the query result must supply it. Definition may be null and then stays unset
		/// on the DTO.
		/// </summary>
		protected virtual ProductCatalogDetails MapProductCatalogPropertiesQueryResultToDto(ProductCatalogPropertiesQueryResult productCatalogPropertiesQueryResult)
		{
			var productCatalogDetails = new ProductCatalogDetails
			{
				Name = productCatalogPropertiesQueryResult.Name,
				ShowPricesIncludingVAT = productCatalogPropertiesQueryResult.ShowPricesIncludingVAT,
				DisplayName = productCatalogPropertiesQueryResult.DisplayName,
				CreatedBy = productCatalogPropertiesQueryResult.CreatedBy,
				ModifiedBy = productCatalogPropertiesQueryResult.ModifiedBy,
				CreatedOn = productCatalogPropertiesQueryResult.CreatedOn,
				ModifiedOn = productCatalogPropertiesQueryResult.ModifiedOn,
				DisplayOnWebsite = productCatalogPropertiesQueryResult.DisplayOnWebsite,
				SortOrder = productCatalogPropertiesQueryResult.SortOrder,
				DefaultPriceGroup = new ProductCatalogDetails.PriceGroup
				{
					Name = productCatalogPropertiesQueryResult.DefaultPriceGroup.Name,
					Guid = productCatalogPropertiesQueryResult.DefaultPriceGroup.Guid
				}
				
			};
			
			if (productCatalogPropertiesQueryResult.Definition != null)
            {
				productCatalogDetails.Definition = new ProductCatalogDetails.DefinitionDTO
				{
					Name = productCatalogPropertiesQueryResult.Definition.Name,
					Guid = productCatalogPropertiesQueryResult.Definition.Guid
				};
            }

			// The Any check only skips an empty loop. Add needs AllowedPriceGroups on the new DTO
			// to be already initialized.
			if (productCatalogPropertiesQueryResult.AllowedPriceGroups.Any())
			{
				foreach (var priceGroup in productCatalogPropertiesQueryResult.AllowedPriceGroups)
				{
					productCatalogDetails.AllowedPriceGroups.Add(new ProductCatalogDetails.PriceGroup
					{
						Name = priceGroup.Name,
						Guid = priceGroup.Guid
					});
				}
			}

			return productCatalogDetails;
		}
	}
}
