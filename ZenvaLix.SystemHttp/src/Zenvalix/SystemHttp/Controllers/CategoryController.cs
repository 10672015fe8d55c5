/*
 * Exposes catalog categories over HTTP to authenticated callers. It lists one page of a parent's
 * child categories, reads one category's properties in a culture, creates, moves and deletes
 * categories, and lists category definitions. Each collaborator is a property that asks
 * ObjectFactory or PipelineFactory on every access rather than holding a field, so an action gets
 * whatever those factories return at call time. Reads go through query objects, and writes go
 * through ICreateCategory, IMoveCategory or named pipelines. Create and PatchCategory turn known
 * service exceptions into HTTP error responses.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Controllers
{
	[IsAuthenticated]
    [RoutePrefix("zenvalixapi/categories")]
    public class CategoryController : ApiController
    {
        /// <summary>
        /// The pipeline is created by name from PipelineFactory on each read. Only the
        /// DeleteCategory action uses it.
        /// </summary>
        public IPipeline<Category> DeleteCategoryPipeline
        {
            get { return PipelineFactory.Create<Category>("DeleteCategory"); }
        }

        /// <summary>
        /// PatchCategory uses this to save the catalog of the category it has just moved.
        /// </summary>
        public IPipeline<ProductCatalog> SaveProductCatalogPipeline
        {
            get { return PipelineFactory.Create<ProductCatalog>("SaveProductCatalog"); }
        }

        public IQuery<CategoryPropertiesQueryArgs, CategoryPropertiesQueryResult> CategoryPropertiesQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<CategoryPropertiesQueryArgs, CategoryPropertiesQueryResult>>(); }
        }

        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> CategoryDefinitionQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>(); }
        }

		public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery
		{
            get { return ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>(); }
		}

		public ISecurityService SecurityService
		{
			get { return ObjectFactory.Instance.Resolve<ISecurityService>(); }
		}

		public IUserService UserService
		{
			get { return ObjectFactory.Instance.Resolve<IUserService>(); }
		}

		/// <summary>
		/// GetCategories and DeleteCategory use this to look up a category by its guid before any
		/// other work.
		/// </summary>
		public IRepository<Category> CategoryRepository
		{
			get { return ObjectFactory.Instance.Resolve<IRepository<Category>>(); }
		}

        public IMoveCategory MoveCategory
        {
            get { return ObjectFactory.Instance.Resolve<IMoveCategory>(); }
        }

        public ICreateCategory CategoryCreater
        {
            get { return ObjectFactory.Instance.Resolve<ICreateCategory>(); }
        }


		[HttpGet]
        [Route("{categoryGuid:guid}/categories")]
		public async Task<IHttpActionResult> GetCategories([FromUri]Guid categoryGuid, int? limit = 30, Guid? marker = null)
		{
			CategoriesQueryResult categories;
			// The lookup, the access check and the query share one ambient transaction. Returning
			// early on the forbidden path disposes the scope without Complete, so that transaction
			// rolls back.
			using (var transaction = new TransactionScope())
            {
                // First throws when no category has this guid, so an unknown guid ends as an
                // exception rather than a chosen error response.
                Category parent = CategoryRepository.Select(x => x.Guid == categoryGuid).First();

				// Access is judged on the parent's catalog, so this single check covers every
				// child that is listed.
				if (!SecurityService.UserCanAccess(parent.ProductCatalog))
				{
					return
						ResponseMessage(
							Request.CreateErrorResponse(HttpStatusCode.Forbidden, "Current user is not allowed to access this catalog"));
				}

				string cultureCode = UserService.GetCurrentUserCulture().ToString();
				// limit ?? 30 restores the default when limit binds to null instead of being left
				// out.
				categories = CategoriesQuery.Execute(new CategoriesQueryArgs()
				{
					CultureCode = cultureCode,
					ProductCatalogId = parent.ProductCatalog.ProductCatalogId,
					ParentCategoryId = parent.CategoryId,
					Limit = limit ?? 30,
					Marker = marker
				});

				// Complete must be called before the scope is disposed, or the work inside it
				// rolls back.
				transaction.Complete();
			}

			// Each item becomes a flat node tagged productCategory, and only these five fields
			// reach the client.
			var response = Json(categories.Items.Select(item => new GetCategoriesResponse()
			{
				Guid = item.Guid,
				Name = item.DisplayName,
				SortOrder = item.SortOrder,
				HasChildren = item.HasChildren,
				NodeType = "productCategory"
			}));

			// The JsonResult is executed here to get an HttpResponseMessage that a header can be
			// added to. A default CancellationToken can never be cancelled.
			var res = await response.ExecuteAsync(new System.Threading.CancellationToken());

			// The body is a bare array holding only the current page, so the overall count has to
			// travel in a header.
			res.Headers.Add("X-total-count", categories.TotalCount.ToString());

			return new ResponseMessageResult(res);
		}

        [Route("details/{categoryGuid:guid}/{cultureCode}")]
        [HttpGet]
        public IHttpActionResult CategoryDetails([FromUri] Guid categoryGuid, [FromUri] string cultureCode)
        {
            var result = CategoryPropertiesQuery.Execute(new CategoryPropertiesQueryArgs { CategoryGuid = categoryGuid, CultureCode = cultureCode });

            if (result == null)
            {
                return new ResponseMessageResult(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, string.Format("Category with GUID {0} not found", categoryGuid)));
            }

            var response = MapCategoryPropertiesQueryResultToDto(result);
            return Json(response);
        }		

		[Route("")]
		[HttpPost]
		public IHttpActionResult Create([FromBody]CreateCategoryRequest category)
		{
		    try
		    {
                var response = CategoryCreater.CreateNewCategory(category);
		        return Ok(response);
		    }
		    catch (NotFoundException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (ArgumentNullException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
            catch (UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, ex.Message));
            }
            catch (ValidationException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
		}
        
		[Route("{categoryGuid:guid}")]
		[HttpPatch]
		public IHttpActionResult PatchCategory([FromUri] Guid categoryGuid, [FromBody] UpdateCategoryRequest request)
		{
		    try
		    {
                var category = MoveCategory.Move(new MoveCategoryArgs
                {
                    CategoryGuid = categoryGuid, 
                    SortOrder = request.SortOrder, 
                    ParentCategoryGuid = request.ParentCategoryGuid, 
                    ProductCatalogGuid = request.ProductCatalogGuid
                });

                // The pipeline receives the catalog of the category that Move returned, not a
                // catalog looked up from the request's ProductCatalogGuid.
                SaveProductCatalogPipeline.Execute(category.ProductCatalog);
                return Ok();
		    }
		    catch (NotFoundException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, ex.Message));
            }
		}

        [Route("{categoryGuid:guid}")]
        [HttpDelete]
        public IHttpActionResult DeleteCategory([FromUri] Guid categoryGuid)
        {
            // A null result means no category has this guid, and it is answered below with status
            // 500 and a not-found message.
            var category = CategoryRepository.SingleOrDefault(x => x.Guid == categoryGuid);
            if (category == null)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, string.Format("Category with GUID {0} not found", categoryGuid)));
            }

            // Ok is returned only if the pipeline's Execute finishes without throwing.
            DeleteCategoryPipeline.Execute(category);
            return Ok();
        }

        [Route("definitions")]
        [HttpGet]
        public IHttpActionResult CategoryDefinitions()
        {
            // The type string picks which definitions the query returns, and only each
            // definition's Name and Guid are sent.
            var categoryDefinitions = CategoryDefinitionQuery.Execute(new DefinitionsForTypeQueryArgs { Type = "Category Definitions" }).Items;
            var categoryModel = categoryDefinitions.Select(x => new CategoryDefinition
            {
                Name = x.Name,
                Guid = x.Guid
            });
            return Json(categoryModel);
        }

        /// <summary>
        /// Copies the query result into the response DTO field by field, nesting the definition's
        /// name and guid. It is virtual, so a derived controller can change the mapping.
        /// </summary>
        protected virtual CategoryDetails MapCategoryPropertiesQueryResultToDto(CategoryPropertiesQueryResult categoryPropertiesQueryResult)
        {
            return new CategoryDetails
            {
                Name = categoryPropertiesQueryResult.Name,
                DisplayName = categoryPropertiesQueryResult.DisplayName,
                CreatedBy = categoryPropertiesQueryResult.CreatedBy,
                ModifiedBy = categoryPropertiesQueryResult.ModifiedBy,
                CreatedOn = categoryPropertiesQueryResult.CreatedOn,
                ModifiedOn = categoryPropertiesQueryResult.ModifiedOn,
                DisplayOnWebsite = categoryPropertiesQueryResult.DisplayOnWebsite,
                SortOrder = categoryPropertiesQueryResult.SortOrder,
                Description = categoryPropertiesQueryResult.Description,
                MediaName = categoryPropertiesQueryResult.MediaName,
                MediaId = categoryPropertiesQueryResult.MediaId,
                MediaUrl = categoryPropertiesQueryResult.MediaUrl,
                Definition = new CategoryDetails.DefinitionDTO
                {
                    Name = categoryPropertiesQueryResult.Definition.Name,
                    Guid = categoryPropertiesQueryResult.Definition.Guid
                }
            };
        }
    }
}
