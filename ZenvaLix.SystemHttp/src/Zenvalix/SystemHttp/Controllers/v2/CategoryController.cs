/*
 * Serves a category's HTTP endpoints: its product listing, its child categories, its detail form,
 * creating, patching and deleting it, and adding or removing products in bulk. Most endpoints
 * first load the category and check that the current user can access its product catalog. They
 * then call a query, repository or pipeline, and turn domain exceptions into HTTP error responses.
 * Listings are built as ExpandoObjects and details as a dynamic dictionary, so user-defined fields
 * and price groups can appear as keys next to built-in ones. Update runs an optional move first,
 * then built-in field updates, built-in validation, and user-defined property updates with their
 * own validation. The SaveCategory pipeline runs last.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using System.Web.Http.Results;
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security.Default;
using Definition = ZenvaLix.EntitiesV2.Definition;
using ValidationException = ZenvaLix.Exceptions.ValidationException;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    /// <summary>
    /// Every route below hangs off this prefix. The {categoryGuid:guid} constraint means a segment
    /// that is not a GUID never matches those routes, so a request for categories/definitions
    /// reaches CategoryDefinitions.
    /// </summary>
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/categories")]
    public class CategoryController : ApiController
    {
        /// <summary>
        /// Each read asks PipelineFactory for the pipeline by name again, so the save loop in
        /// Update fetches SaveCategory once per saved category.
        /// </summary>
        public IPipeline<Category> DeleteCategoryPipeline => PipelineFactory.Create<Category>("DeleteCategory");

        public IPipeline<Category> SaveCategoryPipeline => PipelineFactory.Create<Category>("SaveCategory");

        /// <summary>
        /// This and the following service properties call ObjectFactory.Instance.Resolve on every
        /// read. The controller keeps no fields, so whatever the container returns at call time is
        /// what runs.
        /// </summary>
        public IQuery<CategoryBuiltInPropertiesQueryArgs, CategoryBuiltInPropertiesQueryResult> CategoryPropertiesQuery
            => ObjectFactory.Instance.Resolve<IQuery<CategoryBuiltInPropertiesQueryArgs, CategoryBuiltInPropertiesQueryResult>>();

        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> CategoryDefinitionQuery
            => ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();

        public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery
            => ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>();

        public IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult> ProductsQuery
            => ObjectFactory.Instance.Resolve<IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult>>();

        /// <summary>
        /// Used only by AddPrices, and only when SecurityService returns at least one price group.
        /// </summary>
        public IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult> ProductsUnitPriceQuery =>
            ObjectFactory.Instance.Resolve<IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult>>();

        public Security.ISecurityService SecurityService => ObjectFactory.Instance.Resolve<Security.ISecurityService>();

        public Security.IUserService UserService => ObjectFactory.Instance.Resolve<Security.IUserService>();

        public Infrastructure.Runtime.IPathService PathService => ObjectFactory.Instance.Resolve<Infrastructure.Runtime.IPathService>();

        public IRepository<Category> CategoryRepository => ObjectFactory.Instance.Resolve<IRepository<Category>>();

        public IRepository<CategoryProperty> CategoryPropertyRepository => ObjectFactory.Instance.Resolve<IRepository<CategoryProperty>>();

        public IRepository<Definition> DefinitionRepository => ObjectFactory.Instance.Resolve<IRepository<Definition>>();

        public IMoveCategory MoveCategory => ObjectFactory.Instance.Resolve<IMoveCategory>();

        public ICreateCategory CategoryCreator => ObjectFactory.Instance.Resolve<ICreateCategory>();

        public IDynamicPropertiesService DynamicPropertiesService => ObjectFactory.Instance.Resolve<IDynamicPropertiesService>();

        public IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult> OptionsAndSelectedValuesQuery
            => ObjectFactory.Instance.Resolve<IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult>>();

        /// <summary>
        /// ValidateBuiltInProperties runs this validator over the whole Category. Errors from it
        /// may carry a CategoryDescriptionValidator.CustomState that scopes them to one culture.
        /// </summary>
        public AbstractValidator<Category> CategoryValidator => ObjectFactory.Instance.Resolve<AbstractValidator<Category>>();

        public IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult> ProductsPropertiesQuery
            => ObjectFactory.Instance.Resolve<IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>>();

        public IImageService ImageService => ObjectFactory.Instance.Resolve<IImageService>();

        public IQuery<ProductsByGuidQueryArgs, ProductsByGuidQueryResult> ProductsByGuidQuery
            => ObjectFactory.Instance.Resolve<IQuery<ProductsByGuidQueryArgs, ProductsByGuidQueryResult>>();

        public IContentService ContentService => ObjectFactory.Instance.Resolve<IContentService>();


        /// <summary>
        /// Returns one page of a category's products as a JSON array of ExpandoObjects, with the
        /// total number of matches in the X-total-count header. Each product gets, in insertion
        /// order, Meta, the built-in fields, its user-defined properties, and one key per price
        /// group. Later keys overwrite earlier ones with the same name.
        /// </summary>
        [HttpGet]
        [Route("{categoryGuid:guid}/products/{cultureCode}")]
        public async Task<IHttpActionResult> GetProducts([FromUri] Guid categoryGuid, [FromUri] string cultureCode, int? limit = 30, int? startAt = null, string sort = "")
        {
            // The returned category is discarded. The call is made for its exceptions:
            // NotFoundException for a missing or deleted category, UnauthorizedException for a
            // catalog the user cannot access. Neither is caught in this action.
            LoadAndAuthorizeCategory(categoryGuid);

            // A null limit falls back to 30 and a null startAt to 0. For example, startAt=60 with
            // no limit asks for up to 30 products starting at index 60.
            ProductsBuiltInPropertiesQueryResult productsBuiltInPropertiesQueryResult = ProductsQuery.Execute(new ProductsBuiltInPropertiesQueryArgs
            {
                CultureCode = cultureCode,
                CategoryGuid = categoryGuid,
                Limit = limit ?? 30,
                StartAtIndex = startAt ?? 0,
                Sort = sort
            });

            // Asks only for the GUIDs on the current page, with Limit set to int.MaxValue. Every
            // property row of those products comes back in one call instead of being paged a
            // second time.
            ProductsPropertiesQueryResult productsPropertiesQueryResult = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs
            {
                ProductGuids = productsBuiltInPropertiesQueryResult.Items.Select(x => x.Guid).ToList(),
                CultureCode = cultureCode,
                Limit = int.MaxValue,
                Sort = sort
            });


            // Each ExpandoObject serializes as a JSON object whose member order follows the order
            // in which the Add methods below set keys.
            var productData = new List<dynamic>();
            foreach (var product in productsBuiltInPropertiesQueryResult.Items)
            {
                dynamic expandoProduct = new ExpandoObject();
                // AddMeta must run before AddPrices, because AddPrices matches price rows through
                // Meta.EntityGuid.
                AddMeta(expandoProduct, product);
                AddBuiltInProperties(expandoProduct, product);
                // Filters the page's property rows down to this product with a linear scan for
                // each product.
                AddProperties(expandoProduct,
                    productsPropertiesQueryResult.Items.Where(x => x.ProductGuid == product.Guid)
                        .ToList());
                productData.Add(expandoProduct);
            }

            // Skips the price lookup entirely when the page is empty, so no price query is sent
            // with an empty GUID list.
            if (productsBuiltInPropertiesQueryResult.Items.Any())
            {
                AddPrices(productData, productsBuiltInPropertiesQueryResult.Items);
            }

            // Executes the JsonResult here to get the HttpResponseMessage, because a header can
            // only be added to the message itself before it is wrapped and returned.
            var result = await Json(productData, ViewHelpers.CamelCase).ExecuteAsync(CancellationToken.None);
            // TotalCount counts every matching product, not just this page, so the header can be
            // larger than the array length.
            result.Headers.Add("X-total-count", productsBuiltInPropertiesQueryResult.TotalCount.ToString());
            return new ResponseMessageResult(result);
        }

        /// <summary>
        /// Adds price data to each product expando. SecurityService supplies the price groups and
        /// ProductsUnitPriceQuery the unit prices at minimum quantity 1. Each price row becomes a
        /// key named after its price group, holding Value, PriceGroupGuid and MinimumQuantity. For
        /// example, rows for groups "Retail" and "Wholesale" give the product keys "Retail" and
        /// "Wholesale".
        /// </summary>
        private void AddPrices(dynamic productData, IList<ProductsBuiltInPropertiesQueryResult.Item> products)
        {
            var priceGroupGuids = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();
            var productGuids = products.Select(x => x.Guid).ToList();

            // With no price groups there is nothing to look prices up for, so products are
            // returned without price keys.
            if (!priceGroupGuids.Any())
            {
                return;
            }

            var productPrices = ProductsUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs()
            {
                ProductGuids = productGuids,
                PriceGroupGuids = priceGroupGuids,
                MinimumQuantity = 1
            });

            // GroupBy produces exactly one group per product GUID. That is why the SingleOrDefault
            // below can only find one group or none.
            var productPriceGroupsList = productPrices.Items.GroupBy(x => x.ProductGuid).ToList();

            foreach (var expandoProduct in productData)
            {
                // Price group names are data rather than member names, so they are written through
                // the dictionary indexer. The indexer takes any string and replaces a key that
                // already exists.
                IDictionary<string, object> products1 = expandoProduct as IDictionary<string, object>;
                var priceGroupForProduct = productPriceGroupsList.SingleOrDefault(x => x.Key == expandoProduct.Meta.EntityGuid);

                // Products without price rows keep no price keys at all, rather than getting empty
                // entries.
                if (priceGroupForProduct is null)
                {
                    continue;
                }

                foreach (ProductsUnitPriceQueryResult.Item x in priceGroupForProduct)
                {
                    products1[x.PriceGroupName] = new
                    {
                        Value = x.UnitPrice,
                        PriceGroupGuid = x.PriceGroupGuid,
                        MinimumQuantity = x.MinimumQuantity
                    };
                }
            }

        }

        /// <summary>
        /// Turns each property row into an expando keyed by the row's Name. The expando holds the
        /// definition field Guid and a Value, plus Selected, Name and Url for media, content and
        /// selector editors. The method is virtual, so subclasses can change how property values
        /// are shaped.
        /// </summary>
        protected virtual void AddProperties(dynamic productData, List<ProductsPropertiesQueryResult.Item> items)
        {
            var data = productData as IDictionary<string, object>;
            foreach (var item in items)
            {
                dynamic propertyValue = new ExpandoObject();
                propertyValue.Guid = item.DefinitionFieldGuid;
                // Media values are comma-separated ids. The first id's image supplies Url, Name
                // and NodeType, while Selected keeps every id after Compact. For example, "7,9"
                // looks up image 7 and selects both ids.
                if (Constants.Editors.MediaEditors.Contains(item.Editor))
                {
                    var imageIds = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Content.Content image = ImageService.GetImage(imageIds.FirstOrDefault());

                    propertyValue.Selected = imageIds.Compact().ToArray();
                    propertyValue.Url = image.Url;
                    propertyValue.Name = image.Name;
                    propertyValue.NodeType = image.NodeType;

                    // Folders and files are shown with fixed icon URLs instead of their own URL.
                    // NodeType is compared without regard to case.
                    if (image.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
                    {
                        propertyValue.Url = Constants.ImagePicker.FolderIconUrl;
                    }

                    if (image.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase)) 
                    {
                        propertyValue.Url = Constants.ImagePicker.FileIconUrl;
                    }
                }

                // Content editors are handled only when a value exists. If the first id resolves
                // to no content, Name and Url stay unset, but Selected is still filled from every
                // id.
                if (Constants.Editors.ContentEditors.Contains(item.Editor) && !string.IsNullOrEmpty(item.Value))
                {
                    var contentIds = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Content.Content content = ContentService.GetContent(contentIds.FirstOrDefault());
                    if (content != null)
                    {
                        propertyValue.Name = content.Name;
                        propertyValue.Url = content.Url;
                    }

                    propertyValue.Selected = contentIds.Compact().ToArray();
                }

                // Value is set for every editor, media and content included. Booleans become true
                // only for the exact string "True", so "true" or "1" give false.
                if (Constants.Editors.BooleanEditor == item.Editor)
                {
                    propertyValue.Value = item.Value == "True";
                }
                else
                {
                    propertyValue.Value = item.Value;
                }

                // Selector editors take Selected from the query row itself rather than from
                // splitting Value.
                if (Constants.Editors.SelectorEditors.Contains(item.Editor))
                {
                    propertyValue.Selected = item.Selected;
                }

                // Indexer assignment replaces an existing key of the same name, including a
                // built-in field set earlier by AddBuiltInProperties.
                data[item.Name] = propertyValue;
            }
        }

        /// <summary>
        /// Each built-in product field is written as a { Value, Guid } pair with a fixed GUID per
        /// field, so changing a constant changes the identifier in every response. Image fields put
        /// their id in Selected only when it is not null or empty, which gives [] when there is no
        /// image. Definition expects item.Definition to be non-null. Its GUID is the same constant
        /// GetBuiltInProperties uses for a category's Definition.
        /// </summary>
        public virtual void AddBuiltInProperties(dynamic product, ProductsBuiltInPropertiesQueryResult.Item item)
        {
            product.Sku = new { Value = item.Sku, Guid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B") };
            product.Name = new { Value = item.Name, Guid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A") };
            product.DisplayName = new { Value = item.DisplayName, Guid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B") };
            product.CreatedBy = new { Value = item.CreatedBy, Guid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D") };
            product.CreatedOn = new { Value = item.CreatedOn, Guid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423") };
            product.ModifiedBy = new { Value = item.ModifiedBy, Guid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D") };
            product.ModifiedOn = new { Value = item.ModifiedOn, Guid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B") };
            product.Guid = new { Value = item.Guid, Guid = new Guid("267C422B-A632-4D2C-9066-5D210C748178") };
            product.DisplayOnWebsite = new { Value = item.DisplayOnWebsite, Guid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C") };
            product.SortOrder = new { Value = item.SortOrder, Guid = new Guid("7FF733F7-689E-416F-95F7-EC4DD179829B") };
            product.LongDescription = new { Value = item.LongDescription, Guid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D") };
            product.ShortDescription = new { Value = item.ShortDescription, Guid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5") };
            product.PrimaryImage = new
            {
                Selected = new[] { item.PrimaryImageId }.Where(i => !string.IsNullOrEmpty(i)).ToArray(),
                Name = item.PrimaryImageName,
                Url = item.PrimaryImageUrl,
                Guid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79")
            };
            product.ThumbnailImage = new
            {
                Selected = new[] { item.ThumbnailImageId }.Where(i => !string.IsNullOrEmpty(i)).ToArray(),
                Name = item.ThumbnailImageName,
                Url = item.ThumbnailImageUrl,
                Guid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B")
            };
            product.Definition = new
            {
                Value = item.Definition.Name,
                Selected = new[] { item.Definition.Guid },
                Guid = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603")
            };
        }

        /// <summary>
        /// Builds the Meta block: definition, entity GUID, audit fields, node type "product", and a
        /// link to the product edit page. AddPrices depends on Meta.EntityGuid.
        /// </summary>
        private void AddMeta(dynamic product, ProductsBuiltInPropertiesQueryResult.Item item)
        {
            // Substring(1) drops the first character of the application path. A path of "/shop/"
            // with product 5 in category 7 gives
            // "shop/catalog/EditProduct.aspx?id=5&parentCategoryId=7".
            var applicationPath = PathService.GetPath().Substring(1);
            var detailsUrl = string.Format("{0}catalog/EditProduct.aspx?id={1}&parentCategoryId={2}",
                applicationPath, item.ProductId, item.CategoryId);

            product.Meta = new
            {
                Definition = new Models.Definition
                {
                    Guid = item.Definition.Guid,
                    Name = item.Definition.Name
                },
                EntityGuid = item.Guid,
                item.CreatedBy,
                item.CreatedOn,
                item.ModifiedBy,
                item.ModifiedOn,
                NodeType = "product",
                DetailsUrl = detailsUrl
            };
        }


        /// <summary>
        /// Returns one page of a category's child categories in the current user's culture, with
        /// the total count in X-total-count. The culture comes from UserService rather than the
        /// URL. Unlike the product listing, this response uses the default Json settings, not
        /// ViewHelpers.CamelCase.
        /// </summary>
        [HttpGet]
        [Route("{categoryGuid:guid}/categories")]
        public async Task<IHttpActionResult> GetCategories([FromUri] Guid categoryGuid, int? limit = 30, int? startAt = null)
        {
            try
            {
                string cultureCode = UserService.GetCurrentUserCulture().ToString();
                Category category;
                CategoriesQueryResult categoriesQueryResult;

                // The parent lookup, the access check and the child query share one
                // TransactionScope. If anything throws, the scope is disposed without Complete, so
                // the transaction is not committed.
                using (TransactionScope ts = new TransactionScope())
                {
                    category = CategoryRepository.Select(parent => parent.Guid == categoryGuid).First();
                    // Access is checked on the parent's catalog before any child is read, and the
                    // UnauthorizedException becomes a 403 below.
                    if (!SecurityService.UserCanAccess<ProductCatalog>(category.ProductCatalog))
                    {
                        throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog: " + category.ProductCatalog.Name + ". ");
                    }

                    // ParentCategoryId limits results to direct children of this category within
                    // its catalog. A null limit defaults to 30 and a null startAt to 0.
                    categoriesQueryResult = CategoriesQuery.Execute(new CategoriesQueryArgs
                    {
                        CultureCode = cultureCode,
                        ProductCatalogId = category.ProductCatalog.ProductCatalogId,
                        ParentCategoryId = category.CategoryId,
                        Limit = limit ?? 30,
                        StartIndex = startAt ?? 0
                    });
                    // Reached only when no exception occurred. Complete marks the scope so that
                    // disposing it commits.
                    ts.Complete();
                }

                // Name is filled from DisplayName. Every item is tagged "productCategory", the
                // same node type CategoryDetails puts in Meta.
                var result = await Json(categoriesQueryResult.Items.Select(item => new GetCategoriesResponse
                {
                    Guid = item.Guid,
                    Name = item.DisplayName,
                    SortOrder = item.SortOrder,
                    HasChildren = item.HasChildren,
                    NodeType = "productCategory"
                })).ExecuteAsync(CancellationToken.None);

                result.Headers.Add("X-total-count", categoriesQueryResult.TotalCount.ToString());

                return new ResponseMessageResult(result);
            }
            catch (NotFoundException notFoundException)
            {
                // The exception types map to 404, 400 and 403 here. Update, DeleteCategory and the
                // product add/remove endpoints map UnauthorizedException to 401 instead.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, notFoundException.Message));
            }
            catch (ArgumentNullException argumentNullException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, argumentNullException.Message));
            }
            catch (UnauthorizedException unauthorizedException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, unauthorizedException.Message));
            }
        }

        /// <summary>
        /// Returns a category's detail form for one culture: built-in fields with labels,
        /// placeholders and validation, plus user-defined fields when the category has a
        /// definition.
        /// </summary>
        [HttpGet]
        [Route("{categoryGuid:guid}/{cultureCode}")]
        public IHttpActionResult CategoryDetails([FromUri] Guid categoryGuid, [FromUri] string cultureCode)
        {
            try
            {
                // Only the category's catalog is needed for the access check, so the query
                // projects straight to it.
                var productCatalog = CategoryRepository.Select(x => x.Guid == categoryGuid).Select(x => x.ProductCatalog).First();
                if (!SecurityService.UserCanAccess(productCatalog))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog: " + productCatalog.Name + ".");
                }

                var categoryPropertiesQueryArgs = new CategoryBuiltInPropertiesQueryArgs
                {
                    CategoryGuid = categoryGuid,
                    CultureCode = cultureCode
                };
                CategoryBuiltInPropertiesQueryResult categoryBuiltInPropertiesQueryResult = CategoryPropertiesQuery.Execute(categoryPropertiesQueryArgs);
                // A null query result is answered with 500 and a "not found" message, not 404.
                if (categoryBuiltInPropertiesQueryResult == null)
                {
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError,
                        string.Format("Category with GUID {0} not found", categoryGuid)));
                }

                var categoryDetails = GetBuiltInProperties(categoryBuiltInPropertiesQueryResult, categoryGuid);
                // User-defined fields exist only through a definition, so a category without one
                // returns the built-in fields alone.
                if (categoryBuiltInPropertiesQueryResult.Definition != null)
                {
                    AddUserDefinedProperties(categoryDetails, categoryGuid, cultureCode);
                }

                return Json(categoryDetails, ViewHelpers.CamelCase);
            }
            catch (NotFoundException notFoundException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, notFoundException.Message));
            }
            catch (ArgumentNullException argumentNullException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, argumentNullException.Message));
            }
            catch (UnauthorizedException unauthorized)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, unauthorized.Message));
            }
        }

        /// <summary>
        /// Hands the request body to CategoryCreator and returns 200 with whatever it creates. Both
        /// ArgumentNullException and ValidationException thrown during creation become 400,
        /// NotFoundException becomes 404 and UnauthorizedException 403.
        /// </summary>
        [HttpPost]
        [Route("")]
        public IHttpActionResult Create([FromBody] CreateCategoryRequest category)
        {
            try
            {
                var newCategory = CategoryCreator.CreateNewCategory(category);
                return Ok(newCategory);
            }
            catch (NotFoundException notFoundException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, notFoundException.Message));
            }
            catch (ArgumentNullException argumentNullException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, argumentNullException.Message));
            }
            catch (UnauthorizedException unauthorizedException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, unauthorizedException.Message));
            }
            catch (ValidationException validationException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, validationException.Message));
            }
        }

        /// <summary>
        /// Applies a partial update. The body maps field names to JSON objects such as {"value":
        /// ...}, {"selected": [...]} or, for user-defined fields, {"guid": ..., "value": ...}.
        /// Errors on fields the request touched give 400. Errors only on fields it did not touch
        /// are still returned, but with 200 after the save.
        /// </summary>
        [HttpPatch]
        [Route("{categoryGuid:guid}/{cultureCode}")]
        public IHttpActionResult Update([FromUri] Guid categoryGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
        {
            try
            {
                // A blank culture code is raised as NotFoundException, so it is answered with 404.
                if (string.IsNullOrWhiteSpace(cultureCode))
                {
                    throw new NotFoundException("Culture code must be given");
                }

                // Keeps a copy of the original keys before any are removed, so the check at the
                // end still sees every field the request sent.
                var fieldsInRequest = request.Keys.ToArray();
                Category category;
                var modifiedCategories = new List<Category>();
                // A sortOrder key turns the request into a move first. It must then also carry
                // parentCategoryGuid and productCatalogGuid, because the dictionary indexer throws
                // when a key is missing. A null sortOrder becomes 0.
                if (request.ContainsKey("sortOrder"))
                {
                    var result = MoveCategory.Move(new MoveCategoryArgs
                    {
                        CategoryGuid = categoryGuid,
                        SortOrder = request["sortOrder"].ToObject<int?>() ?? 0,
                        ParentCategoryGuid = request["parentCategoryGuid"].ToObject<Guid?>(),
                        ProductCatalogGuid = request["productCatalogGuid"].ToObject<Guid>()
                    });
                    category = result.Category;
                    // Categories shifted by the move are saved after the moved category.
                    modifiedCategories = result.ModifiedCategories.ToList();

                    // The move keys are removed so the steps below, which treat every remaining
                    // key as a field to update, do not try to read them as fields.
                    request.Remove("productCatalogGuid");
                    request.Remove("parentCategoryGuid");
                    request.Remove("sortOrder");
                }
                else
                {
                    // A deleted category is still found when the request carries a "deleted"
                    // field. That lets {"deleted": {"value": false}} reach UpdateBuiltInProperties
                    // and clear the flag.
                    category = CategoryRepository.SingleOrDefault(cat => cat.Guid == categoryGuid);
                    if (category == null || (category.Deleted && !request.ContainsKey("deleted")))
                    {
                        throw new NotFoundException(string.Format("Could not find category with id {0}", categoryGuid));
                    }
                }

                // The check uses the catalog of the category that was resolved, whichever branch
                // loaded it, and is answered with 401.
                if (!SecurityService.UserCanAccess<ProductCatalog>(category.ProductCatalog))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to edit this product catalog.");
                }

                // Built-in changes are applied to the in-memory entity before validation, so the
                // validator sees the new values.
                UpdateBuiltInProperties(category, cultureCode, request);

                var validationErrors = ValidateBuiltInProperties(category, cultureCode);
                // Only categories with a definition go through the user-defined step. If the
                // definition field was in this request, it was already replaced, so the new
                // definition's fields are the ones used.
                if (category.Definition != null)
                {
                    var validationErrorForDynamicProperties = UpdateAndValidateUserDefinedProperties(cultureCode, request, category,
                        validationErrors);
                    // The user-defined step adds to and returns this same dictionary. Union
                    // therefore meets identical key/list pairs and keeps each once, and
                    // ToDictionary never sees a duplicate key.
                    validationErrors = validationErrors
                        .Union(validationErrorForDynamicProperties)
                        .ToDictionary(k => k.Key, v => v.Value);
                }

                // Field names are compared without regard to case. For example, a request with
                // only "displayName" and a validator error keyed "DisplayName" fails with 400. An
                // error on "Name" alone would not stop the save.
                if (fieldsInRequest.Intersect(validationErrors.Keys, StringComparer.OrdinalIgnoreCase).Any())
                {
                    throw new DetailedValidationException(validationErrors);
                }

                // The edited category is saved first, then each category the move shifted, in the
                // order the move returned them.
                SaveCategoryPipeline.Execute(category);
                foreach (Category modifiedCategory in modifiedCategories)
                {
                    SaveCategoryPipeline.Execute(modifiedCategory);
                }

                // Leftover errors, which belong to fields the request did not touch, come back as
                // the response body with status 200.
                if (validationErrors.Any())
                {
                    return Json(validationErrors, ViewHelpers.CamelCase);
                }

                return Ok();
            }
            catch (DetailedValidationException detailedValidationException)
            {
                // The error dictionary is written out as camel-cased JSON in the body of a 400, so
                // each field's messages stay under its key.
                var responseMessage = new HttpResponseMessage(HttpStatusCode.BadRequest);
                var jsonErrors = JsonConvert.SerializeObject(detailedValidationException.Errors, ViewHelpers.CamelCase);
                responseMessage.Content = new StringContent(jsonErrors, Encoding.Default, "application/json");
                return new ResponseMessageResult(responseMessage);
            }
            catch (ValidationException validationException)
            {
                return new BadRequestErrorMessageResult(validationException.Message, this);
            }
            catch (NotFoundException notFoundException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, notFoundException.Message));
            }
            catch (UnauthorizedException unauthorizedException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, unauthorizedException.Message));
            }
        }

        /// <summary>
        /// Loads a non-deleted category the user may access, hands it to the DeleteCategory
        /// pipeline, and returns 200. A missing or already deleted category gives 404, and missing
        /// access gives 401.
        /// </summary>
        [HttpDelete]
        [Route("{categoryGuid:guid}")]
        public IHttpActionResult DeleteCategory([FromUri] Guid categoryGuid)
        {
            try
            {
                Category category = LoadAndAuthorizeCategory(categoryGuid);
                DeleteCategoryPipeline.Execute(category);
                return Ok();
            }
            catch (NotFoundException notFoundException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, notFoundException.Message));
            }
            catch (UnauthorizedException unauthorized)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, unauthorized.Message));
            }
        }

        /// <summary>
        /// Lists every definition of the type "Category Definitions", reduced to name and GUID.
        /// There is no error mapping and no catalog access check here.
        /// </summary>
        [HttpGet]
        [Route("definitions")]
        public IHttpActionResult CategoryDefinitions()
        {
            var args = new DefinitionsForTypeQueryArgs { Type = "Category Definitions" };
            IList<DefinitionsForTypeQueryResult.Item> items = CategoryDefinitionQuery.Execute(args).Items;
            IEnumerable<Models.CategoryDefinition> categoryDefinitions = items.Select(x =>
                new Models.CategoryDefinition() { Name = x.Name, Guid = x.Guid });

            return Json(categoryDefinitions);
        }

        /// <summary>
        /// Removes the listed products from a category and reports a status per product inside a
        /// 200 response. The statuses are 400 for a variant, 304 for a product not in the category,
        /// 200 when removed, and 404 for a GUID the product query did not return. The category is
        /// saved once after every change.
        /// </summary>
        [HttpDelete]
        [Route("{categoryGuid:guid}/products")]
        public IHttpActionResult RemoveProductsFromCategory([FromUri] Guid categoryGuid,
            [FromBody] RemoveProductsFromCategoryRequest removeProductsFromCategoryRequest)
        {
            try
            {
                Category category = LoadAndAuthorizeCategory(categoryGuid);

                ProductsByGuidQueryResult productsByGuidQueryResult =
                    ProductsByGuidQuery.Execute(new ProductsByGuidQueryArgs
                    {
                        ProductsGuids = removeProductsFromCategoryRequest.ProductGuids
                    });

                var responseModel = new RemoveProductsFromCategoryResponse();

                foreach (Product product in productsByGuidQueryResult.Products)
                {
                    var productFromCategoryStatus = new RemoveProductsFromCategoryResponse.ProductFromCategoryStatus
                    {
                        ProductGuid = product.Guid,
                        CategoryGuid = category.Guid
                    };

                    // The variant check comes first, so a variant gets 400 even if it is in the
                    // category.
                    if (product.IsVariant)
                    {
                        productFromCategoryStatus.StatusCode = 400;
                        productFromCategoryStatus.Message =
                            string.Format("Product {0} is a variant and cannot be removed from a category. Remove the parent product instead.", product.Name);
                        responseModel.ProductFromCategoryStatuses.Add(productFromCategoryStatus);
                    }
                    else if (!category.Products.Contains(product))
                    {
                        productFromCategoryStatus.StatusCode = 304;
                        productFromCategoryStatus.Message = string.Format("Product {0} is not in category {1}", product.Name, category.Name);
                        responseModel.ProductFromCategoryStatuses.Add(productFromCategoryStatus);
                    }
                    else
                    {
                        category.RemoveProduct(product);

                        productFromCategoryStatus.StatusCode = 200;
                        productFromCategoryStatus.Message = string.Format("Product {0} successfully removed from category {1}", product.Name, category.Name);
                        responseModel.ProductFromCategoryStatuses.Add(productFromCategoryStatus);
                    }
                }


                // Except returns distinct GUIDs, so a GUID that is unknown but listed twice is
                // reported only once with 404.
                IEnumerable<Guid> notFoundProductGuids = removeProductsFromCategoryRequest.ProductGuids.Except(
                    productsByGuidQueryResult.Products.Select(x => x.Guid));
                foreach (var notFoundProductGuid in notFoundProductGuids)
                {
                    responseModel.ProductFromCategoryStatuses.Add(new RemoveProductsFromCategoryResponse.ProductFromCategoryStatus
                    {
                        CategoryGuid = category.Guid,
                        ProductGuid = notFoundProductGuid,
                        StatusCode = 404,
                        Message =
                            string.Format("Product with GUID {0} could not be found.", notFoundProductGuid)
                    });
                }

                // Save runs even when nothing was removed, for example when every GUID was a
                // variant or unknown.
                category.Save();
                return Json(responseModel, ViewHelpers.CamelCase);

            }
            catch (NotFoundException notFoundException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound,
                    notFoundException.Message));
            }
            catch (UnauthorizedException unauthorized)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized,
                    unauthorized.Message));
            }
        }

        /// <summary>
        /// Adds the listed products to a category, mirroring the removal endpoint: 400 for a
        /// variant, 304 when the product is already present, 200 when added, and 404 for a GUID the
        /// query did not return. One Save follows all the additions.
        /// </summary>
        [HttpPost]
        [Route("{categoryGuid:guid}/products")]
        public IHttpActionResult AddProductsToCategory([FromUri] Guid categoryGuid,
            [FromBody] AddProductsToCategoryRequest addProductsToCategoryRequest)
        {
            try
            {
                Category category = LoadAndAuthorizeCategory(categoryGuid);

                ProductsByGuidQueryResult productsByGuidQueryResult =
                    ProductsByGuidQuery.Execute(new ProductsByGuidQueryArgs
                    {
                        ProductsGuids = addProductsToCategoryRequest.ProductsGuids
                    });

                var responseModel = new AddProductsToCategoryResponse();

                foreach (Product product in productsByGuidQueryResult.Products)
                {
                    var productToCategoryStatus = new ProductToCategoryStatus
                    {
                        ProductGuid = product.Guid,
                        CategoryGuid = category.Guid
                    };

                    if (product.IsVariant)
                    {
                        productToCategoryStatus.StatusCode = 400;
                        productToCategoryStatus.Message =
                            string.Format("Product {0} is a variant and cannot be added to a category. Add the parent product instead.", product.Name);
                        responseModel.ProductToCategoryStatuses.Add(productToCategoryStatus);
                    }
                    else if (category.Products.Contains(product))
                    {
                        productToCategoryStatus.StatusCode = 304;
                        productToCategoryStatus.Message = string.Format("Product {0} is already in category {1}", product.Name, category.Name);
                        responseModel.ProductToCategoryStatuses.Add(productToCategoryStatus);
                    }
                    else
                    {
                        // Each added product is passed 0 as the second argument of AddProduct.
                        category.AddProduct(product, 0);

                        productToCategoryStatus.StatusCode = 200;
                        productToCategoryStatus.Message = string.Format("Product {0} successfully added to category {1}", product.Name, category.Name);
                        responseModel.ProductToCategoryStatuses.Add(productToCategoryStatus);
                    }
                }

                // As in removal, Except reduces duplicate unknown GUIDs to a single 404 status.
                IEnumerable<Guid> notFoundProductGuids = addProductsToCategoryRequest.ProductsGuids.Except(
                    productsByGuidQueryResult.Products.Select(x => x.Guid));
                foreach (var notFoundProductGuid in notFoundProductGuids)
                {
                    responseModel.ProductToCategoryStatuses.Add(new ProductToCategoryStatus
                    {
                        CategoryGuid = category.Guid,
                        ProductGuid = notFoundProductGuid,
                        StatusCode = 404,
                        Message =
                            string.Format("Product with GUID {0} could not be found.", notFoundProductGuid)
                    });
                }

                category.Save();
                return Json(responseModel, ViewHelpers.CamelCase);
            }
            catch (NotFoundException notFoundException)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound,
                    notFoundException.Message));
            }
            catch (UnauthorizedException unauthorized)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized,
                    unauthorized.Message));
            }
        }



        /// <summary>
        /// Shared load step for the product listing, delete and bulk product endpoints. Deleted
        /// categories count as not found, and access is checked on the category's catalog. It is
        /// virtual so subclasses can change how the category is found or authorized.
        /// </summary>
        protected virtual Category LoadAndAuthorizeCategory(Guid categoryGuid)
        {
            Category category = CategoryRepository.SingleOrDefault(x => x.Guid == categoryGuid && !x.Deleted);

            if (category == null)
            {
                throw new NotFoundException(string.Format("Category with GUID {0} not found.", categoryGuid));
            }

            if (!SecurityService.UserCanAccess<ProductCatalog>(category.ProductCatalog))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog: " + category.ProductCatalog.Name + ".");
            }

            return category;
        }

        /// <summary>
        /// Builds the built-in part of the detail form: Meta plus Name, DisplayName,
        /// DisplayOnWebsite, Description, Media, and Definition when there is one. Each field
        /// carries a fixed GUID constant. DisplayName and Description are flagged multilingual, and
        /// Name and DisplayName are required.
        /// </summary>
        protected virtual dynamic GetBuiltInProperties(CategoryBuiltInPropertiesQueryResult categoryBuiltInPropertiesQueryResult, Guid categoryGuid)
        {
            var categoryDetails = new CategoryDetails()
            {
                Meta = new MetaData
                {
                    CreatedBy = categoryBuiltInPropertiesQueryResult.CreatedBy,
                    CreatedOn = categoryBuiltInPropertiesQueryResult.CreatedOn,
                    ModifiedBy = categoryBuiltInPropertiesQueryResult.ModifiedBy,
                    ModifiedOn = categoryBuiltInPropertiesQueryResult.ModifiedOn,
                    Definition = categoryBuiltInPropertiesQueryResult.Definition == null
                        ? null
                        : new Models.Definition { Name = categoryBuiltInPropertiesQueryResult.Definition.Name, Guid = categoryBuiltInPropertiesQueryResult.Definition.Guid },
                    NodeType = "productCategory",
                    EntityGuid = categoryGuid
                },
                Name = new TextProperty
                {
                    Label = "Name",
                    Placeholder = "Enter name",
                    Validation = new Validation { Required = true },
                    Value = categoryBuiltInPropertiesQueryResult.Name,
                    Guid = Guid.Parse("0897be35-02d3-44f6-ad87-cd23fccc73b2")
                },
                DisplayName = new TextProperty
                {
                    Label = "Display Name",
                    Value = categoryBuiltInPropertiesQueryResult.DisplayName,
                    Placeholder = "Enter a friendly display name",
                    Validation = new Validation { Required = true },
                    Guid = Guid.Parse("55d9fd88-0c28-442b-a848-b8f2f9228595"),
                    Multilingual = true
                },
                DisplayOnWebsite = new BooleanProperty
                {
                    Label = "Display on Website",
                    Value = categoryBuiltInPropertiesQueryResult.DisplayOnWebsite,
                    Guid = Guid.Parse("c1754ed7-d0b3-4613-91d2-56ae4f1f5edd")
                },
                Description = new TextProperty
                {
                    Editor = "richText",
                    Label = "Description",
                    Value = categoryBuiltInPropertiesQueryResult.Description,
                    Placeholder = "Enter a description",
                    Validation = new Validation { Required = false },
                    Guid = Guid.Parse("fdc93c85-1612-46b0-a11c-f8f1b4b3f995"),
                    Multilingual = true
                },
                Media = new MediaProperty
                {
                    Editor = "image",
                    Label = "Image",
                    Name = categoryBuiltInPropertiesQueryResult.MediaName,
                    Url = categoryBuiltInPropertiesQueryResult.MediaUrl,
                    Selected = new[] { categoryBuiltInPropertiesQueryResult.MediaId }.Except(new string[] { null }).ToArray(),
                    Guid = Guid.Parse("a0351661-4369-4ea2-aea5-1a71e6ab803e")
                }
            };

            // The Definition field is added only when the category has a definition, which matches
            // the branch in CategoryDetails that then adds the user-defined fields.
            if (categoryBuiltInPropertiesQueryResult.Definition != null)
            {
                categoryDetails.Definition = new DefinitionProperty
                {
                    Guid = Guid.Parse("B2E32074-8C38-4159-8F8A-FF2151774603"),
                    Editor = "DefinitionPicker",
                    Label = "Definition",
                    Placeholder = "Select definition",
                    Validation = new Validation { Required = true },
                    Value = categoryBuiltInPropertiesQueryResult.Definition.Name,
                    Selected =
                        new[]
                        {
                            categoryBuiltInPropertiesQueryResult.Definition.Guid
                        }
                };
            }

            // AddUserDefinedProperties casts this result to IDictionary<string, object>, so
            // ToDynamic must return something that type can be cast to.
            return categoryDetails.ToDynamic();
        }

        /// <summary>
        /// Adds one entry per user-defined property, keyed by its DisplayName. Each entry holds the
        /// editor, Guid, multilingual flag, label, description, value, validation rules, and any
        /// options or selection the options query resolves.
        /// </summary>
        private void AddUserDefinedProperties(dynamic categoryDetails, Guid categoryGuid, string cultureCode)
        {
            var categoryDetailsAsDictionary = (IDictionary<string, object>)categoryDetails;
            foreach (DynamicProperty dynamicProperty in DynamicPropertiesService.GetDynamicPropertiesForType("categories", categoryGuid, cultureCode))
            {
                // The editor name is not on the property itself. It is read from the properties of
                // the property's data type, and Single requires exactly one entry there named
                // "Editor".
                IList<DynamicProperty> typePropertiesInformation = DynamicPropertiesService.GetDynamicPropertiesForType("datatypes", dynamicProperty.DataTypeGuid, cultureCode);
                dynamic updatedProperty = new ExpandoObject();
                updatedProperty.Editor = typePropertiesInformation.Single(x => x.DisplayName == "Editor").Value;
                updatedProperty.Guid = dynamicProperty.DefinitionFieldGuid;
                updatedProperty.Multilingual = dynamicProperty.Multilingual;
                updatedProperty.Label = dynamicProperty.DisplayName;

                updatedProperty.Description = dynamicProperty.Description;
                // Booleans become true only for the exact string "True", as in AddProperties.
                if (Constants.Editors.BooleanEditor == updatedProperty.Editor)
                {
                    updatedProperty.Value = dynamicProperty.Value == "True";
                }
                else
                {
                    updatedProperty.Value = dynamicProperty.Value;
                }

                updatedProperty.Validation = new { Required = dynamicProperty.Required, ValidationExpression = dynamicProperty.ValidationExpression };
                // The expando is stored before Options, Selected, Name and Url are set. It is the
                // same object, so members added afterwards still appear in the response.
                categoryDetailsAsDictionary[dynamicProperty.DisplayName] = updatedProperty;

                OptionsAndSelectedValuesQueryResult optionsAndSelectedValues =
                    OptionsAndSelectedValuesQuery.Execute(new OptionsAndSelectedValuesQueryArgs
                    {
                        Editor = (string)updatedProperty.Editor,
                        Value = dynamicProperty.Value,
                        DataTypeGuid = dynamicProperty.DataTypeGuid
                    });

                // When the options query returns null, the entry keeps only the members set above.
                if (optionsAndSelectedValues != null)
                {
                    updatedProperty.Options = optionsAndSelectedValues.Options.Select(r =>
                        new Option
                        {
                            Label = r.LocalizedValue,
                            Guid = r.Guid
                        }).ToArray();
                    updatedProperty.Selected = optionsAndSelectedValues.Selected.ToArray();
                    updatedProperty.Name = optionsAndSelectedValues.Name;
                    updatedProperty.Url = optionsAndSelectedValues.Url;
                }
            }
        }

        /// <summary>
        /// Runs the category validator and groups its messages by field. An error with a
        /// CategoryDescriptionValidator.CustomState belongs to one culture and is kept only for the
        /// requested culture, under the state's propertyName. Any other error is keyed by its
        /// PropertyName. For example, a DisplayName error for "de-DE" is dropped when patching
        /// "en-US".
        /// </summary>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(Category category, string cultureCode)
        {
            var validationResult = CategoryValidator.Validate(category);

            var dictionaryErrors = new Dictionary<string, List<string>>();

            if (!validationResult.IsValid)
            {
                foreach (var item in validationResult.Errors)
                {
                    // The cast expects each error's CustomState to be either null or this
                    // CustomState type.
                    var customState = (CategoryDescriptionValidator.CustomState)item.CustomState;
                    if (customState != null)
                    {
                        if (customState.cultureCode == cultureCode)
                        {
                            dictionaryErrors.CollectForKey(customState.propertyName, item.ErrorMessage);
                        }
                    }
                    else
                    {
                        dictionaryErrors.CollectForKey(item.PropertyName, item.ErrorMessage);
                    }
                }
            }

            return dictionaryErrors;
        }

        /// <summary>
        /// Applies each built-in field present in the request to the entity through Consume. Name,
        /// DisplayOnWebsite and Deleted take field["value"]. Media takes the first entry of
        /// "selected", or null when the array is empty. Definition loads the definition whose GUID
        /// is the first selected entry, and Single requires it to exist. DisplayName and
        /// Description go to this culture's description, created if it is missing.
        /// </summary>
        protected virtual void UpdateBuiltInProperties(Category category, string cultureCode, Dictionary<string, JToken> request)
        {
            request.Consume("name", field => category.Name = field["value"].ToString());
            request.Consume("displayName", field => category.CategoryDescriptions.FindOrCreate(cultureCode, category).DisplayName = request["displayName"]["value"].ToString());
            request.Consume("displayOnWebsite", field => category.DisplayOnSite = field["value"].ToObject<bool>());
            request.Consume("description", field => category.CategoryDescriptions.FindOrCreate(cultureCode, category).Description = request["description"]["value"].ToString());
            request.Consume("media", field => category.ImageMediaId = field["selected"].FirstOrDefault()?.ToString());
            request.Consume("definition", field => category.Definition = DefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single());
            request.Consume("deleted", field => category.Deleted = field["value"].ToObject<bool>());
        }


        /// <summary>
        /// Handles each remaining request key as a user-defined field. It finds the field in the
        /// category's definition by the request's "guid" and checks it is not empty when the type
        /// is not nullable. It then checks any enabled regex, and finally writes a culture-specific
        /// or shared CategoryProperty row. It returns the same dictionary it receives.
        /// </summary>
        protected virtual Dictionary<string, List<string>> UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, JToken> data, Category category, Dictionary<string, List<string>> validationErrors)
        {

            foreach (KeyValuePair<string, JToken> pair in data)
            {
                var name = pair.Key;
                var guid = new Guid(pair.Value["guid"].ToString());
                // A missing "selected" becomes an empty array, so later code can count and join it
                // without a null check.
                var selectedArray = pair.Value["selected"]?.ToObject<JArray>() ?? new JArray();
                // The value is read from a re-parsed copy, so strings that look like dates stay
                // exactly as sent instead of becoming DateTime values.
                var value = GetUnparsedValue(pair)["value"];

                // The field's GUID must belong to the category's current definition, because
                // Single throws otherwise.
                var definitionField = category.Definition.GetDefinitionFields().OfType<DefinitionField>().Single(df => df.Guid == guid);
                if (!definitionField.DataType.Nullable)
                {
                    // A non-nullable field fails only when the value is missing or empty and
                    // nothing is selected. For example, {"value": "", "selected": ["x"]} passes.
                    if (value == null || value.ToString() == "")
                    {
                        if (!selectedArray.Any())
                        {
                            validationErrors.CollectForKey(name, $"'{name}' must have a value");
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(definitionField.DataType.ValidationExpression) && definitionField.DataType.RegexValidationEnabled)
                {
                    var regex = new Regex(definitionField.DataType.ValidationExpression);
                    if (!regex.IsMatch(value.ToString()))
                    {
                        validationErrors.CollectForKey(name, $"'{name}' does not have a valid format");
                    }
                }

                // Returns as soon as the dictionary holds any error, including built-in errors
                // passed in. In that case no later property reaches the repository, while
                // properties earlier in the loop have already been passed to Save.
                if (validationErrors.Any())
                {
                    return validationErrors;
                }

                string languageCode;
                // Multilingual fields are stored once per culture. Other fields use a single row
                // with a null CultureCode shared by every culture.
                if (definitionField.Multilingual)
                {
                    if (cultureCode == null)
                    {
                        throw new ValidationException("cultureCode must be given when updating multilingual properties");
                    }
                    languageCode = cultureCode;
                }
                else
                {
                    languageCode = null;
                }

                // Looks for an existing row for this field, culture and category. When there is
                // none, a new row is built with a fresh GUID.
                CategoryProperty propertyValue = CategoryPropertyRepository.Select(cp => cp.DefinitionField.Guid == guid && cp.CultureCode == languageCode && cp.Category == category)
                    .SingleOrDefault();
                if (propertyValue == null)
                {
                    propertyValue = new CategoryProperty
                    {
                        Category = category,
                        Guid = Guid.NewGuid(),
                        CultureCode = languageCode,
                        DefinitionField = definitionField
                    };
                }

                UpdatePropertyValue(value, selectedArray, propertyValue, definitionField);

                CategoryPropertyRepository.Save(propertyValue);
            }
            return validationErrors;
        }

        /// <summary>
        /// Works out the string stored for a property. A non-null value is stored as its text.
        /// Otherwise the selected GUIDs are mapped according to the editor and joined, with commas
        /// for media and content editors and "|" for all others. For example, a selector whose
        /// selected GUIDs match enum values "Red" and "Blue" stores "Red|Blue".
        /// </summary>
        protected virtual void UpdatePropertyValue(JToken value, JArray selected, CategoryProperty propertyValue, DefinitionField definitionField)
        {
            if (value == null && selected == null)
            {
                propertyValue.Value = "";
                return;
            }

            IEnumerable<string> valuesToSet = selected?.Select(token => token.ToString()) ?? new string[0];

            // The editor comes from the data type's "Editor" property, falling back to the data
            // type's DefinitionName when that is null.
            var editor = definitionField.DataType.GetProperty("Editor").GetValue<string>() ?? definitionField.DataType.DefinitionName;
            if (Constants.Editors.SelectorEditors.Contains(editor))
            {
                // Selected entries are compared with the lowercased text of each enum GUID, so
                // only lowercase GUID strings match. The result follows the order of
                // DataTypeEnums, not the order of selection.
                valuesToSet = definitionField.DataType.DataTypeEnums
                    .Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower()))
                    .Select(e => e.Value);
            }

            if (editor == Constants.Editors.DefinitionPickerEditor)
            {
                // Matching data types come out sorted by TypeName, and their type names are what
                // gets stored.
                valuesToSet = DataType.All().OrderBy(dt => dt.TypeName).ToList()
                    .Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower()))
                    .Select(e => e.TypeName).ToList();
            }

            if (editor == Constants.Editors.DefinitionTypePickerEditor)
            {
                // Only definitions of the data type definition type take part. Their names are
                // stored, ordered by SortOrder.
                valuesToSet = Definition
                    .Find(x => x.DefinitionType.DefinitionTypeId == Constants.Definitions.DataTypeDefinitionTypeId)
                    .Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower()))
                    .OrderBy(x => x.SortOrder)
                    .Select(d => d.Name);
            }

            if (Constants.Editors.MediaEditors.Contains(editor))
            {
                // Media values are stored comma-separated, the same format AddProperties splits
                // on.
                propertyValue.SetValue(value != null ? value.ToString() : string.Join(','.ToString(), valuesToSet));
                return;
            }

            if (Constants.Editors.ContentEditors.Contains(editor))
            {
                propertyValue.SetValue(value != null ? value.ToString() : string.Join(','.ToString(), valuesToSet));
                return;
            }

            // Every other editor joins selected values with "|". For example, two selected names
            // "A" and "B" become "A|B".
            propertyValue.SetValue(
                value != null
                    ? value.ToString()
                    : string.Join('|'.ToString(), valuesToSet));
        }

        /// <summary>
        /// Writes the token back to JSON text and reads it again with DateParseHandling.None. The
        /// returned token keeps date-like strings as plain strings, so ToString gives back the text
        /// that was sent.
        /// </summary>
        protected virtual JToken GetUnparsedValue(KeyValuePair<string, JToken> pair)
        {
            using (var stringReader = new StringReader(pair.Value.ToString()))
            using (var jsonReader = new JsonTextReader(stringReader) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.ReadFrom(jsonReader);
            }
        }
    }
}
