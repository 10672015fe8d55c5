/*
 * Serves an authenticated HTTP API for product catalog categories: listing a category's products
 * with prices and custom properties, listing child categories, reading one category's details, and
 * creating, patching and deleting categories. Each dependency is resolved from ObjectFactory or
 * PipelineFactory through a property, so actions obtain it on access rather than holding it as
 * constructor state. Read actions first check that the user can access the category's catalog,
 * then run queries and reshape the rows into dynamic objects in which each property carries its
 * value and an identifying GUID. The PATCH path sets built-in fields, validates them, writes
 * user-defined properties from the remaining request entries, and then runs the SaveProductCatalog
 * pipeline.
 */
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using Definition = ZenvaLix.EntitiesV2.Definition;
using ValidationException = ZenvaLix.Exceptions.ValidationException;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    /// <summary>
    /// All routes below sit under this prefix. For example, the PATCH action answers at
    /// zenvalixapi/v2/categories/{categoryGuid}/{cultureCode}.
    /// </summary>
    [RoutePrefix("zenvalixapi/v2/categories")]
    [EnsureUserCulture]
    [IsAuthenticated]
    public class CategoryController : ApiController
    {
        #region Pipelines
        /// <summary>
        /// Creates the named pipeline each time the property is read. DeleteCategory runs it on a
        /// category that has already been loaded and authorized.
        /// </summary>
        public IPipeline<Category> DeleteCategoryPipeline => PipelineFactory.Create<Category>("DeleteCategory");
        /// <summary>
        /// Runs against the whole product catalog, not the single category, after Update has
        /// changed the category and its properties.
        /// </summary>
        public IPipeline<ProductCatalog> SaveProductCatalogPipeline => PipelineFactory.Create<ProductCatalog>("SaveProductCatalog");
        #endregion

        #region Queries

        /// <summary>
        /// Each query property resolves its implementation from ObjectFactory whenever it is read.
        /// No instance is cached in this controller.
        /// </summary>
        public IQuery<CategoryBuiltInPropertiesQueryArgs, CategoryBuiltInPropertiesQueryResult> CategoryPropertiesQuery => ObjectFactory.Instance.Resolve<IQuery<CategoryBuiltInPropertiesQueryArgs, CategoryBuiltInPropertiesQueryResult>>();
        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> CategoryDefinitionQuery => ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();
        public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery => ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>();
        public IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult> ProductsQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult>>();




        #endregion

        #region Repositories and services
        /// <summary>
        /// Every action asks this service whether the current user can access the catalog before it
        /// reads or changes anything in it. AddPrices also checks each price group with it.
        /// </summary>
        public ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();

        public IUserService UserService => ObjectFactory.Instance.Resolve<IUserService>();

        public IRepository<Category> CategoryRepository => ObjectFactory.Instance.Resolve<IRepository<Category>>();

        public IRepository<CategoryProperty> CategoryPropertyRepository => ObjectFactory.Instance.Resolve<IRepository<CategoryProperty>>();

        public IRepository<Definition> DefinitionRepository => ObjectFactory.Instance.Resolve<IRepository<Definition>>();

        public IMoveCategory MoveCategory => ObjectFactory.Instance.Resolve<IMoveCategory>();

        public ICreateCategory CategoryCreater => ObjectFactory.Instance.Resolve<ICreateCategory>();

        public IDynamicPropertiesService DynamicPropertiesService => ObjectFactory.Instance.Resolve<IDynamicPropertiesService>();

        public IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult> OptionsAndSelectedValuesQuery => ObjectFactory.Instance.Resolve<IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult>>();

        public AbstractValidator<Category> CategoryValidator => ObjectFactory.Instance.Resolve<AbstractValidator<Category>>();

        public IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult> ProductsPropertiesQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>>();
        public IRepository<ProductPrice> ProductPriceRepository => ObjectFactory.Instance.Resolve<IRepository<ProductPrice>>();

        public IImageService ImageService => ObjectFactory.Instance.Resolve<IImageService>();
        #endregion

        [Route("{categoryGuid:guid}/products/{cultureCode}")]
        [HttpGet]
        public async Task<IHttpActionResult> GetProducts([FromUri]Guid categoryGuid, [FromUri]string cultureCode, int? limit = 30, int? startAt = null, string sort = "")
        {
            // First throws if no category has this GUID. The category is loaded here only to reach
            // its catalog for the access check.
            var category = CategoryRepository.Select(parent => parent.Guid == categoryGuid).First();

            if (!SecurityService.UserCanAccess(category.ProductCatalog))
            {
                throw new UnauthorizedException("Current user is not allowed to access this catalog");
            }

            // A null limit falls back to 30 and a null startAt to 0. For example,
            // ?limit=10&startAt=20 asks for the page of ten products that starts at index 20 in
            // the chosen sort.
            var productBuiltInPropertiesQueryResult = ProductsQuery.Execute(new ProductsBuiltInPropertiesQueryArgs
            {
                CultureCode = cultureCode,
                CategoryGuid = categoryGuid,
                Limit = limit ?? 30,
                StartAtIndex = startAt ?? 0,
                Sort = sort
            });
            // Fetches user-defined property rows for exactly the products on this page. Limit is
            // int.MaxValue so the page size does not also cut off property rows, which may number
            // several per product.
            var r = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs
            {
                ProductGuids = productBuiltInPropertiesQueryResult.Items.Select(x => x.Guid).ToList(),
                CultureCode = cultureCode,
                Limit = int.MaxValue,
                Sort = sort
            });
            // Each product becomes an ExpandoObject. Keys added later in the sequence Meta,
            // built-ins, properties, prices replace earlier keys that have the same name.
            var productDatas = new List<dynamic>();

            foreach (var product in productBuiltInPropertiesQueryResult.Items)
            {
                var productData = new ExpandoObject();
                AddMeta(productData, product);

                AddBuiltInProperties(productData, product);

                // Narrows the page-wide property rows to those of this product before they are
                // added.
                AddProperties(productData, r.Items.Where(x => x.ProductGuid == product.Guid).ToList());

                AddPrices(productData, product);

                productDatas.Add(productData);
            }

            // Serializes through Json with the shared camel-case settings, then turns the result
            // into a response message so that a header can be added before returning.
            var httpResponseMessage = await Json(productDatas, ViewHelpers.CamelCase).ExecuteAsync(default(System.Threading.CancellationToken));
            // The header carries the total match count across all pages, while the body holds only
            // one page. A client with limit 30 and a total of 95 therefore needs four requests.
            httpResponseMessage.Headers.Add("X-total-count", productBuiltInPropertiesQueryResult.TotalCount.ToString());
            return new ResponseMessageResult(httpResponseMessage);
        }

        private void AddPrices(dynamic productData, ProductsBuiltInPropertiesQueryResult.Item product)
        {
            // Only prices whose minimum quantity is 1 are read, so quantity-break prices are left
            // out. Each row is projected to its group GUID, amount and group name.
            var productPrices = ProductPriceRepository.Select(productPrice => productPrice.Product.Guid == product.Guid && productPrice.MinimumQuantity == 1).Select(productPrice => new { PriceGroupGuid = productPrice.Price.PriceGroup.Guid, Amount = productPrice.Price.Amount, PriceGroupName = productPrice.Price.PriceGroup.Name });
            var productDataAsDictionnary = productData as IDictionary<string, dynamic>;
            // The access check is made per price group, so prices from groups the user cannot
            // access are left out of the product.
            foreach (var productPrice in productPrices)
            {
                if (SecurityService.UserCanAccess(productPrice.PriceGroupGuid))
                {
                    // Prices are keyed by price group name. A second group with the same name
                    // replaces the first, and a group named like a built-in or custom property
                    // replaces that property, because this runs last.
                    productDataAsDictionnary[productPrice.PriceGroupName] = new
                    {
                        Amount = productPrice.Amount,
                        PriceGroupGuid = productPrice.PriceGroupGuid
                    };
                }
            }
        }

        /// <summary>
        /// Adds one entry per property row, keyed by the property name. Each entry is an expando
        /// that always holds Guid and Value. Media and selector editors also add Selected, and
        /// media editors add the image URL and name.
        /// </summary>
        protected virtual void AddProperties(dynamic productData, List<ProductsPropertiesQueryResult.Item> items)
        {
            var productDataAsDictionnary = productData as IDictionary<string, dynamic>;

            foreach (var property in items)
            {
                dynamic metaData = new ExpandoObject();

                metaData.Guid = property.DefinitionFieldGuid;

                if (Constants.Editors.MediaEditors.Contains(property.Editor))
                {
                    // Media values are stored as pipe-separated IDs. For example, "a|b" splits
                    // into ["a","b"], and only the first ID is looked up for its preview URL and
                    // name.
                    var selectedAsArray = property.Value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    var content = ImageService.GetImage(selectedAsArray.FirstOrDefault());

                    // Except also removes duplicates, so a stored "a|a" gives Selected ["a"].
                    metaData.Selected = selectedAsArray.Except(new string[] { null }).ToArray();
                    metaData.MediaUrl = content.Url;
                    metaData.MediaName = content.Name;
                }

                if (Constants.Editors.BooleanEditor == property.Editor)
                {
                    // Only the exact text "True" becomes true. "true", "1" or null all give false.
                    metaData.Value = property.Value == "True";
                }
                else
                {
                    metaData.Value = property.Value;
                }

                if (Constants.Editors.SelectorEditors.Contains(property.Editor))
                {
                    // For selector editors this Selected comes from the query row and replaces any
                    // Selected set by the media branch above.
                    metaData.Selected = property.Selected;
                }

                productDataAsDictionnary[property.Name] = metaData;
            }
        }

        /// <summary>
        /// Writes each built-in product field as an object pairing the value with a fixed GUID that
        /// identifies that field. Clients can then treat built-in and custom properties the same
        /// way.
        /// </summary>
        public virtual void AddBuiltInProperties(dynamic product, ProductsBuiltInPropertiesQueryResult.Item item)
        {
            Guid featurePropertyGuid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B");
            Guid featureDisplayName = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B");
            Guid featureSortOrder = new Guid("7FF733F7-689E-416F-95F7-EC4DD179829B");

            Guid featureDisplayOnWebsite = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C");
            Guid featureName = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A");
            Guid featureCreatedBy = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D");

            Guid featureCreatedOn = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423");
            Guid featureModifiedBy = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D");
            Guid featureModifiedOn = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B");

            Guid featureGuid = new Guid("267C422B-A632-4D2C-9066-5D210C748178");
            Guid featureLongDescription = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D");
            Guid featureShortDescription = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5");

            Guid featurePrimaryImage = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79");
            Guid featureThumbnailImage = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B");
            // This field GUID is the same one GetBuiltInProperties uses for a category's
            // Definition property, so the definition field has one identifier for both products
            // and categories.
            Guid featureTemplate = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603");

            product.Sku = new { Value = item.Sku, Guid = featurePropertyGuid };
            product.Name = new { Value = item.Name, Guid = featureName };
            product.DisplayName = new { Value = item.DisplayName, Guid = featureDisplayName };
            product.CreatedBy = new { Value = item.CreatedBy, Guid = featureCreatedBy };
            product.CreatedOn = new { Value = item.CreatedOn, Guid = featureCreatedOn };
            product.ModifiedBy = new { Value = item.ModifiedBy, Guid = featureModifiedBy };
            product.ModifiedOn = new { Value = item.ModifiedOn, Guid = featureModifiedOn };
            product.Guid = new { Value = item.Guid, Guid = featureGuid };
            product.DisplayOnWebsite = new { Value = item.DisplayOnWebsite, Guid = featureDisplayOnWebsite };
            product.SortOrder = new { Value = item.SortOrder, Guid = featureSortOrder };
            product.LongDescription = new { Value = item.LongDescription, Guid = featureLongDescription };
            product.ShortDescription = new { Value = item.ShortDescription, Guid = featureShortDescription };
            // Wrapping the ID in an array and removing null gives an empty Selected when no image
            // is set, and a one-element array otherwise.
            product.PrimaryImage = new { Selected = new[] { item.PrimaryImageId }.Except(new string[] { null }).ToArray(), MediaName = item.PrimaryImageName, MediaUrl = item.PrimaryImageUrl, Guid = featurePrimaryImage };
            product.ThumbnailImage = new { Selected = new[] { item.ThumbnailImageId }.Except(new string[] { null }).ToArray(), MediaName = item.ThumbnailImageName, MediaUrl = item.ThumbnailImageUrl, Guid = featureThumbnailImage };
            // Selected is always a one-element array holding the definition GUID, because every
            // product row here is expected to carry a definition.
            product.Definition = new { Value = item.Definition.Name, Selected = new[] { item.Definition.Guid }, Guid = featureTemplate };
        }

        /// <summary>
        /// Meta groups audit data, the definition, the entity GUID and the node type "product"
        /// apart from the editable fields.
        /// </summary>
        private void AddMeta(dynamic product, ProductsBuiltInPropertiesQueryResult.Item item)
        {
            product.Meta = new MetaData
            {
                CreatedBy = item.CreatedBy,
                CreatedOn = item.CreatedOn,
                ModifiedBy = item.ModifiedBy,
                ModifiedOn = item.ModifiedOn,
                Definition = new Models.Definition
                {
                    Guid = item.Definition.Guid,
                    Name = item.Definition.Name
                },
                EntityGuid = item.Guid,
                NodeType = "product"
            };
        }

        [Route("{categoryGuid:guid}/categories")]
        [HttpGet]
        public async Task<IHttpActionResult> GetCategories([FromUri] Guid categoryGuid, int? limit = 30, int? startAt = null)
        {
            try
            {
                // The culture comes from the current user, not from the URL as in the other read
                // actions.
                var cultureCode = UserService.GetCurrentUserCulture().ToString();

                CategoriesQueryResult categoriesQueryResult;
                // The lookup and the query run in one transaction scope. Complete is reached only
                // when the access check passes and the query succeeds. An exception leaves the
                // scope without Complete, so disposal does not commit it.
                using (var scope = new TransactionScope())
                {
                    var category = CategoryRepository.Select(parent => parent.Guid == categoryGuid).First();

                    if (!SecurityService.UserCanAccess(category.ProductCatalog))
                    {
                        throw new UnauthorizedException("Current user is not allowed to access this catalog");
                    }

                    // Children are selected by the parent's numeric category ID within its
                    // catalog. Limit and start index fall back to 30 and 0 as in GetProducts.
                    categoriesQueryResult = CategoriesQuery.Execute(new CategoriesQueryArgs
                    {
                        CultureCode = cultureCode,
                        ProductCatalogId = category.ProductCatalog.ProductCatalogId,
                        ParentCategoryId = category.CategoryId,
                        Limit = limit ?? 30,
                        StartIndex = startAt ?? 0
                    });

                    scope.Complete();
                }

                // Serialized without the camel-case settings passed in the other actions, so
                // property names follow the serializer's defaults for GetCategoriesResponse.
                var httpResponseMessage = await Json(categoriesQueryResult.Items.Select(item => new GetCategoriesResponse
                {
                    Guid = item.Guid,
                    Name = item.DisplayName,
                    SortOrder = item.SortOrder,
                    HasChildren = item.HasChildren,
                    NodeType = "productCategory"
                })).ExecuteAsync(default(System.Threading.CancellationToken));
                httpResponseMessage.Headers.Add("X-total-count", categoriesQueryResult.TotalCount.ToString());
                return new ResponseMessageResult(httpResponseMessage);
            }
            catch (NotFoundException exception)
            {
                // NotFoundException maps to 404, ArgumentNullException to 400 and
                // UnauthorizedException to 403. Other exceptions are not caught here.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, exception.Message));
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
        }

        [Route("{categoryGuid:guid}/{cultureCode}")]
        [HttpGet]
        public IHttpActionResult CategoryDetails([FromUri] Guid categoryGuid, [FromUri] string cultureCode)
        {
            try
            {
                // Only the catalog is needed for the access check, so the query projects the
                // category straight to its ProductCatalog before First.
                var productCatalog = CategoryRepository
                .Select(x => x.Guid == categoryGuid)
                .Select(x => x.ProductCatalog)
                .First();

                if (!SecurityService.UserCanAccess(productCatalog))
                {
                    throw new UnauthorizedException("Current user is not allowed to access this catalog");
                }

                var categoryBuiltInPropertiesQueryArgs = new CategoryBuiltInPropertiesQueryArgs
                {
                    CategoryGuid = categoryGuid,
                    CultureCode = cultureCode
                };

                var cateogryBuiltInPropertiesQueryResult = CategoryPropertiesQuery.Execute(categoryBuiltInPropertiesQueryArgs);

                if (cateogryBuiltInPropertiesQueryResult == null)
                {
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, $"Category with GUID {categoryGuid} not found"));
                }

                // The built-in form fields are always added. User-defined properties are added
                // only when the category has a definition, because those properties come from its
                // definition fields.
                var categoryDetails = GetBuiltInProperties(cateogryBuiltInPropertiesQueryResult, categoryGuid);
                if (cateogryBuiltInPropertiesQueryResult.Definition != null)
                    AddUserDefinedProperties(categoryDetails, categoryGuid, cultureCode);

                return Json(categoryDetails, ViewHelpers.CamelCase);
            }
            catch (NotFoundException exception)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, exception.Message));
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
        }

        [Route("")]
        [HttpPost]
        public IHttpActionResult Create([FromBody] CreateCategoryRequest category)
        {
            try
            {
                // Creation, including its validation, is done by ICreateCategory. This action only
                // maps exceptions to status codes, and ValidationException becomes 400 with its
                // message.
                return Ok(CategoryCreater.CreateNewCategory(category));
            }
            catch (NotFoundException exception)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, exception.Message));
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
            catch (ValidationException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
        }

        [Route("{categoryGuid:guid}/{cultureCode}")]
        [HttpPatch]
        public IHttpActionResult Update([FromUri] Guid categoryGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
        {
            try
            {
                // A blank culture code is reported through NotFoundException and so returns 404.
                if (string.IsNullOrWhiteSpace(cultureCode))
                    throw new NotFoundException("Culture code must be given");

                // The original keys are copied before any entries are removed, so that the error
                // check further down can still see every field the client sent.
                var keys = request.Keys.ToArray();

                Category category;
                // A sortOrder key marks a move request. MoveCategory places the category, and
                // returns it, under an optional parent in the given catalog.
                if (request.ContainsKey("sortOrder"))
                {
                    var currentCategory = CategoryRepository.SingleOrDefault(cat => cat.Guid == categoryGuid);
                    if (currentCategory != null && !SecurityService.UserCanAccess(currentCategory.ProductCatalog))
                    {
                        throw new UnauthorizedException("Current user does not have sufficient permissions to edit this product catalog.");
                    }

                    category = MoveCategory.Move(new MoveCategoryArgs
                    {
                        CategoryGuid = categoryGuid,
                        SortOrder = request["sortOrder"].ToObject<int?>() ?? 0,
                        ParentCategoryGuid = request["parentCategoryGuid"].ToObject<Guid?>(),
                        ProductCatalogGuid = request["productCatalogGuid"].ToObject<Guid>()
                    });

                    // The move keys are removed so that the loop over the remaining request
                    // entries in UpdateAndValidateUserDefinedProperties does not treat them as
                    // user-defined properties.
                    request.Remove("productCatalogGuid");
                    request.Remove("parentCategoryGuid");
                    request.Remove("sortOrder");
                }
                else
                {
                    category = CategoryRepository.SingleOrDefault(cat => cat.Guid == categoryGuid);
                    // A deleted category is still found when the request carries "deleted". This
                    // lets {"deleted":{"value":false}} restore it, while any other patch on it
                    // returns 404.
                    if (category == null || (category.Deleted && !request.ContainsKey("deleted")))
                        throw new NotFoundException($"Could not find category with id {categoryGuid}");
                }

                // Checked again on both branches, because the move branch checks only when the
                // category existed before the move.
                if (!SecurityService.UserCanAccess(category.ProductCatalog))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to edit this product catalog.");
                }

                // Built-in fields are changed in memory first and validated afterwards, so the
                // validator sees the category as it would be saved.
                UpdateBuiltInProperties(category, cultureCode, request);

                var validationErrors = ValidateBuiltInProperties(category, cultureCode);

                if (category.Definition != null)
                {
                    UpdateAndValidateUserDefinedProperties(cultureCode, request, category, validationErrors);
                }

                // Errors on fields that appear in the request stop the update with 400. The key
                // match ignores case, so a validator error on "Name" matches a sent "name".
                if (validationErrors.Keys.Intersect(keys, StringComparer.OrdinalIgnoreCase).Any())
                    throw new DetailedValidationException(validationErrors);

                // When only errors on fields the client did not send remain, the catalog is still
                // saved, and those errors are returned as JSON with status 200.
                if (validationErrors.Any())
                {
                    SaveProductCatalogPipeline.Execute(category.ProductCatalog);
                    return Json(validationErrors, ViewHelpers.CamelCase);
                }
                else
                {
                    SaveProductCatalogPipeline.Execute(category.ProductCatalog);
                    return Ok();
                }
            }
            catch (DetailedValidationException exception)
            {
                // The error dictionary is written as a camel-case JSON body on a 400 response,
                // mapping each field name to its list of messages.
                var result = new HttpResponseMessage(HttpStatusCode.BadRequest);
                var content = JsonConvert.SerializeObject(exception.Errors, ViewHelpers.CamelCase);
                result.Content = new StringContent(content, Encoding.Default, "application/json");
                return ResponseMessage(result);
            }
            catch (ValidationException exception)
            {
                return BadRequest(exception.Message);
            }
            catch (NotFoundException exception)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, exception.Message));
            }
            catch (UnauthorizedException exception)
            {
                // In this action and in DeleteCategory, access failures return 401. The read
                // actions return 403.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, exception.Message));
            }
        }

        [Route("{categoryGuid:guid}")]
        [HttpDelete]
        public IHttpActionResult DeleteCategory([FromUri]Guid categoryGuid)
        {
            try
            {
                // Deleted categories are excluded by this lookup, so deleting an already deleted
                // category returns 404.
                var category = LoadAndAuthorizeCategory(categoryGuid);

                DeleteCategoryPipeline.Execute(category);

                return Ok();
            }
            catch (NotFoundException exception)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, exception.Message));
            }
            catch (UnauthorizedException exception)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, exception.Message));
            }
        }

        [Route("definitions")]
        [HttpGet]
        public IHttpActionResult CategoryDefinitions()
        {
            // Category definitions are read by this fixed type name. Only each definition's name
            // and GUID are returned.
            var typeName = "Category Definitions";
            var queryArgs = new DefinitionsForTypeQueryArgs { Type = typeName };
            var queryResult = CategoryDefinitionQuery.Execute(queryArgs);
            var definitions = queryResult.Items;

            var result = definitions.Select(x => new CategoryDefinition { Name = x.Name, Guid = x.Guid });
            return Json(result);
        }

        #region Util methods
        protected virtual Category LoadAndAuthorizeCategory(Guid categoryGuid)
        {
            // Soft-deleted categories are treated as missing. SingleOrDefault throws if more than
            // one category matches the GUID.
            var category = CategoryRepository.SingleOrDefault(x => x.Guid == categoryGuid && !x.Deleted);

            if (category == null)
                throw new NotFoundException($"Category with GUID {categoryGuid} not found");

            if (!SecurityService.UserCanAccess(category.ProductCatalog))
            {
                throw new UnauthorizedException("Current user is not allowed to access this category");
            }

            return category;
        }

        /// <summary>
        /// Builds the editable form for a category's built-in fields. Each field carries a label, a
        /// placeholder, validation rules and a fixed GUID. DisplayName and Description are marked
        /// multilingual because their values come from per-culture descriptions.
        /// </summary>
        protected virtual dynamic GetBuiltInProperties(CategoryBuiltInPropertiesQueryResult categoryBuiltInPropertiesQueryResult, Guid categoryGuid)
        {
            var categoryDetails = new CategoryDetails
            {
                Meta = new MetaData
                {
                    CreatedBy = categoryBuiltInPropertiesQueryResult.CreatedBy,
                    CreatedOn = categoryBuiltInPropertiesQueryResult.CreatedOn,
                    ModifiedBy = categoryBuiltInPropertiesQueryResult.ModifiedBy,
                    ModifiedOn = categoryBuiltInPropertiesQueryResult.ModifiedOn,
                    Definition = (categoryBuiltInPropertiesQueryResult.Definition == null) ? null : new Models.Definition
                    {
                        Name = categoryBuiltInPropertiesQueryResult.Definition.Name,
                        Guid = categoryBuiltInPropertiesQueryResult.Definition.Guid
                    },
                    NodeType = "productCategory",
                    EntityGuid = categoryGuid
                },
                Name = new TextProperty()
                {
                    Label = "Name",
                    Placeholder = "Enter name",
                    Validation = new Validation
                    {
                        Required = true
                    },
                    Value = categoryBuiltInPropertiesQueryResult.Name,
                    Guid = new Guid("0897be35-02d3-44f6-ad87-cd23fccc73b2")
                },
                DisplayName = new TextProperty()
                {
                    Label = "Display Name",
                    Value = categoryBuiltInPropertiesQueryResult.DisplayName,
                    Placeholder = "Enter a friendly display name",
                    Validation = new Validation
                    {
                        Required = true
                    },
                    Guid = new Guid("55d9fd88-0c28-442b-a848-b8f2f9228595"),
                    Multilingual = true
                },
                DisplayOnWebsite = new BooleanProperty()
                {
                    Label = "Display on Website",
                    Value = categoryBuiltInPropertiesQueryResult.DisplayOnWebsite,
                    Guid = new Guid("c1754ed7-d0b3-4613-91d2-56ae4f1f5edd")
                },
                Description = new TextProperty()
                {
                    Editor = "richText",
                    Label = "Description",
                    Value = categoryBuiltInPropertiesQueryResult.Description,
                    Placeholder = "Enter a description",
                    Validation = new Validation
                    {
                        Required = false
                    },
                    Guid = new Guid("fdc93c85-1612-46b0-a11c-f8f1b4b3f995"),
                    Multilingual = true
                },
                Media = new MediaProperty
                {
                    Editor = "image",
                    Label = "Image",
                    MediaName = categoryBuiltInPropertiesQueryResult.MediaName,
                    Selected = new[] { categoryBuiltInPropertiesQueryResult.MediaId }.Except(new string[] { null }).ToArray(),
                    MediaUrl = categoryBuiltInPropertiesQueryResult.MediaUrl,
                    Guid = new Guid("a0351661-4369-4ea2-aea5-1a71e6ab803e")
                }
            };

            // The Definition field is present only when the category has a definition. Required is
            // true because a definition that is set cannot be cleared through this form.
            if (categoryBuiltInPropertiesQueryResult.Definition != null)
            {
                categoryDetails.Definition = new DefinitionProperty
                {
                    Guid = Guid.Parse("B2E32074-8C38-4159-8F8A-FF2151774603"),
                    Editor = "DefinitionPicker",
                    Label = "Definition",
                    Placeholder = "Select definition",
                    Validation = new Validation
                    {
                        Required = true
                    },
                    Value = categoryBuiltInPropertiesQueryResult.Definition.Name,
                    Selected = new[] { categoryBuiltInPropertiesQueryResult.Definition.Guid }
                };
            }

            // The result is later cast to IDictionary<string, dynamic> by
            // AddUserDefinedProperties, which adds custom properties to it as extra keys.
            return categoryDetails.ToDynamic();
        }

        private void AddUserDefinedProperties(dynamic categoryDetails, Guid categoryGuid, string cultureCode)
        {
            IDictionary<string, dynamic> categoryDetailsDictionary = (IDictionary<string, dynamic>)categoryDetails;

            // For each user-defined property of the category, its data type's own properties are
            // read in the same culture to find which editor renders it.
            foreach (var property in DynamicPropertiesService.GetDynamicPropertiesForType("categories", categoryGuid, cultureCode))
            {
                var dataProperties = DynamicPropertiesService.GetDynamicPropertiesForType("datatypes", property.DataTypeGuid, cultureCode);

                dynamic metaData = new ExpandoObject();
                // Single throws unless the data type has exactly one property whose display name
                // is "Editor".
                metaData.Editor = dataProperties.Single(x => x.DisplayName == "Editor").Value; // editor name
                metaData.Guid = property.DefinitionFieldGuid;
                metaData.Multilingual = property.Multilingual;
                metaData.Label = property.DisplayName;
                metaData.Description = property.Description;

                if (Constants.Editors.BooleanEditor == metaData.Editor)
                {
                    metaData.Value = property.Value == "True";
                }
                else
                {
                    metaData.Value = property.Value;
                }

                // Validation is an anonymous object holding only the Required flag and the regular
                // expression as stored.
                metaData.Validation = new { property.Required, property.ValidationExpression };

                // The property is keyed by its display name. A display name equal to a built-in
                // key such as "Name" replaces that built-in field.
                categoryDetailsDictionary[property.DisplayName] = metaData;

                // The expando is already stored in the dictionary, so options, selections and
                // preview media added after this query still appear in the response.
                var optionsAndSelectedValuesQueryResult = OptionsAndSelectedValuesQuery.Execute(
                    new OptionsAndSelectedValuesQueryArgs()
                    {
                        Editor = metaData.Editor,
                        Value = property.Value,
                        DataTypeGuid = property.DataTypeGuid
                    });

                var sqr = optionsAndSelectedValuesQueryResult as OptionsAndSelectedValuesQueryResult;
                // When the query yields no result, the property keeps only the fields set above
                // and has no Options or Selected.
                if (sqr == null)
                    continue;

                metaData.Options = sqr.Options.Select(r => new Option { Label = r.LocalizedValue, Guid = r.Guid }).ToArray();
                metaData.Selected = sqr.Selected.ToArray();
                metaData.MediaName = sqr.PreviewMediaName;
                metaData.MediaUrl = sqr.PreviewMediaUrl;
            }
        }

        /// <summary>
        /// Turns validator failures into a map from field name to messages. Failures that carry
        /// description custom state apply to one culture, so only those for the requested culture
        /// are kept, under the state's property name.
        /// </summary>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(Category category, string cultureCode)
        {
            var result = CategoryValidator.Validate(category);
            var errors = new Dictionary<string, List<string>>();

            if (!result.IsValid)
            {
                foreach (var error in result.Errors)
                {
                    var customState = (CategoryDescriptionValidator.CustomState)error.CustomState;
                    if (customState != null)
                    {
                        if (customState.cultureCode == cultureCode)
                        {
                            // For example, a missing display name in another culture is dropped,
                            // while the same failure for the request culture is reported under the
                            // custom state's property name.
                            errors.CollectForKey(customState.propertyName, error.ErrorMessage);
                        }
                    }
                    else
                    {
                        errors.CollectForKey(error.PropertyName, error.ErrorMessage);
                    }
                }
            }

            return errors;
        }

        protected virtual void UpdateBuiltInProperties(Category category, string cultureCode, Dictionary<string, JToken> request)
        {
            // Each built-in field arrives as an object, for example {"value":"Shoes"}. Name is
            // stored on the category itself.
            request.Consume("name", field => category.Name = field["value"].ToString());

            // Display name and description live in a per-culture description, which is found or
            // created for the request culture.
            request.Consume("displayName", field =>
            category.CategoryDescriptions.FindOrCreate(cultureCode, category).DisplayName = request["displayName"]["value"].ToString());

            request.Consume("displayOnWebsite", field => category.DisplayOnSite = field["value"].ToObject<bool>());

            request.Consume("description", field =>
                category.CategoryDescriptions.FindOrCreate(cultureCode, category).Description = request["description"]["value"].ToString());

            request.Consume("media", field =>
            {
                // Media sends {"selected":[id]}. An empty array clears the image ID by setting it
                // to null.
                var selected = field["selected"].FirstOrDefault();
                category.ImageMediaId = selected != null ? selected.ToString() : null;
            });

            // The first selected entry is parsed as a GUID. Single throws if no definition, or
            // more than one, has that GUID.
            request.Consume("definition", field =>
                category.Definition = DefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single());

            request.Consume("deleted", field => category.Deleted = field["value"].ToObject<bool>());
        }

        protected virtual void UpdateAndValidateUserDefinedProperties(
            string cultureCode,
            Dictionary<string, JToken> data,
            Category category,
            Dictionary<string, List<string>> validationErrors)
        {
            // Each entry is expected to be an object with "guid" and optionally "value" or
            // "selected". The guid picks the definition field that is updated.
            foreach (var d in data)
            {
                var key = d.Key;
                var guid = new Guid(d.Value["guid"].ToString());
                // A missing "selected" becomes an empty array, so the checks below can call Any
                // without testing for null.
                var selectedArray = d.Value["selected"] != null ? d.Value["selected"].ToObject<JArray>() : new JArray();
                // The value is re-read without date parsing, so a date-like string stays a string
                // and is stored as sent.
                var value = this.GetUnparsedValue(d)["value"];

                var field = category.Definition.DefinitionFields.SingleOrDefault(df => df.Guid == guid);

                // A field whose data type is not nullable needs either a value or at least one
                // selected entry.
                if (!field.DataType.Nullable && value == null && !selectedArray.Any())
                {
                    validationErrors.CollectForKey(key, $@"'{key}' must have a value");
                }

                // Validate
                if (!string.IsNullOrWhiteSpace(field.DataType.ValidationExpression)
                    && field.DataType.RegexValidationEnabled
                    && !new Regex(field.DataType.ValidationExpression).IsMatch(value.ToString()))
                {
                    validationErrors.CollectForKey(key, $@"'{key}' does not have a valid format");
                }

                // validationErrors already holds the built-in errors passed in by Update, so any
                // entry here throws if built-in validation found an error. Entries handled before
                // the failing one have already been saved through the repository.
                if (validationErrors.Any())
                {
                    throw new DetailedValidationException(validationErrors);
                }

                var code = cultureCode;
                // Multilingual fields are stored per culture. Other fields use a null culture
                // code, so one row is shared by all cultures.
                if (field.Multilingual)
                {
                    if (cultureCode == null) { throw new ValidationException("cultureCode must be given when updating multilingual properties"); }
                }
                else
                {
                    code = null;
                }

                // Looks for an existing row for this field, culture and category. When none
                // exists, a new row with a fresh GUID is created and then saved.
                var catProp = CategoryPropertyRepository.Select(cp =>
                    cp.DefinitionField.Guid == guid &&
                    cp.CultureCode == code &&
                    cp.Category == category).SingleOrDefault();

                if (catProp == null)
                {
                    catProp = new CategoryProperty()
                    {
                        Category = category,
                        Guid = Guid.NewGuid(),
                        CultureCode = code,
                        DefinitionField = field
                    };
                }

                this.UpdatePropertyValue(value, selectedArray, catProp, field);

                this.CategoryPropertyRepository.Save(catProp);
            }
        }

        /// <summary>
        /// Stores either the raw value or the selected items joined with '|'. The editor only
        /// changes how selected items are turned into text, and this matters only when value is
        /// null.
        /// </summary>
        protected virtual void UpdatePropertyValue(JToken value, JArray selected, CategoryProperty propertyValue, DefinitionField definitionField)
        {
            if (value == null && selected == null)
            {
                propertyValue.Value = string.Empty;
                return;
            }
            // By default, selected items are used as they are. For example, ["a","b"] under a
            // plain editor is stored as "a|b".
            var stringValue = selected == null ? new string[0] : selected.Select(token => token.ToString());
            var editor = definitionField.DataType.GetProperty("Editor").GetValue<string>();

            // Selector editors store the Value of each data type enum whose lowercase GUID text is
            // in selected, not the GUIDs themselves.
            if (Constants.Editors.SelectorEditors.Contains(editor))
            {
                stringValue = definitionField.DataType.DataTypeEnums
                    .Where(e => selected.ToList().Contains((e.Guid.ToString().ToLower())))
                    .Select(e => e.Value);
            }

            if (editor == Constants.Editors.DefinitionPickerEditor)
            {
                // Definition pickers store the type names of the selected data types, taken in
                // TypeName order.
                stringValue = DataType.All().OrderBy(dt => dt.TypeName)
                    .ToList()
                    .Where(e => selected.ToList().Contains((e.Guid.ToString().ToLower())))
                    .Select(e => e.TypeName).ToList();
            }

            if (editor == Constants.Editors.DefinitionTypePickerEditor)
            {
                // Definition type pickers store the names of the selected definitions of the data
                // type definition type, in SortOrder order.
                stringValue = Definition.Find(x => x.DefinitionType.DefinitionTypeId == Constants.Definitions.DataTypeDefinitionTypeId).Where(e => selected.ToList().Contains((e.Guid.ToString().ToLower()))).OrderBy(x => x.SortOrder).Select(d => d.Name);
            }

            if (value != null)
            {
                // A non-null value wins even when items are also selected.
                propertyValue.Value = value.ToString();
            }
            else
            {
                // An empty selected array with a null value stores an empty string.
                // UpdateAndValidateUserDefinedProperties passes an empty array rather than null,
                // so the early return above is not taken for its entries.
                propertyValue.Value = string.Join('|'.ToString(), stringValue);
            }
        }

        /// <summary>
        /// Writes the token back to JSON text and reads it again with DateParseHandling.None, so
        /// date-like strings come back as strings rather than dates.
        /// </summary>
        protected virtual JToken GetUnparsedValue(KeyValuePair<string, JToken> pair)
        {
            using (var reader = new StringReader(pair.Value.ToString()))
            {
                using (var jsonReader = new JsonTextReader(reader) { DateParseHandling = DateParseHandling.None })
                {
                    return JToken.ReadFrom(jsonReader);
                }
            }
        }
        #endregion
    }
}
