/*
 * Serves the version-2 product REST endpoints under Zenvalixapi/v2/products through ASP.NET Web
 * API attribute routing. It reads, lists, creates, updates and deletes products and variants, and
 * also handles their prices, their relations and the metadata that describes their definitions.
 * Services, repositories, queries and pipelines are resolved from ObjectFactory or PipelineFactory
 * in property getters at the moment they are used, so the controller keeps no state between calls.
 * Reads combine a built-in-properties query with a user-defined-properties query and merge both
 * into ExpandoObject projections through the data mappers, adding prices afterwards. Writes load
 * the entity, check catalog or price-group permissions, validate, and end by running the
 * SaveProduct pipeline; most action bodies run inside the base class's exception-translating
 * wrapper.
 */
using FluentValidation;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Impl;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Controllers.v2;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using Castle.Core.Internal;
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
using CreateProductRequest = ZenvaLix.Catalog.Models.CreateProductRequest;
using CreateProductResponse = ZenvaLix.Catalog.Models.CreateProductResponse;
using CreateVariantRequest = ZenvaLix.Catalog.Models.CreateVariantRequest;
using CreateVariantResponse = ZenvaLix.Catalog.Models.CreateVariantResponse;
using ProductDefinitionsAndDefinitionFieldsQueryResult = ZenvaLix.Catalog.Models.ProductDefinitionsAndDefinitionFieldsQueryResult;
using ValidationException = ZenvaLix.Exceptions.ValidationException;
using Definition = ZenvaLix.SystemHttp.Models.Definition;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    /// <summary>
    /// Product Controller
    /// </summary>
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/products")]
    public class ZenvalixProductController : ZenvalixApiBaseController
    {
        /// <summary>
        /// Get product details
        /// </summary>
        [HttpGet]
        [Route("{productGuid:guid}/{cultureCode}")]
        public IHttpActionResult ProductDetails([FromUri] Guid productGuid, [FromUri] string cultureCode)
        {
            // Builds the detail view from two queries for the same GUID and culture: one for
            // built-in fields and one for user-defined properties. Exceptions thrown inside the
            // lambda go to the base-class wrapper instead of escaping the action.
            return TranslatingExceptionToHttpStatus(() =>
            {
                var product = ProductBuiltInPropertiesQuery.Execute(
                new ProductBuiltInPropertiesQueryArgs
                {
                    CultureCode = cultureCode,
                    ProductGuid = productGuid
                });

                // Limit is int.MaxValue so paging never cuts off any of the product's user-defined
                // properties.
                var productProperties = ProductPropertiesQuery.Execute(
                new ProductPropertiesQueryArgs
                {
                    CultureCode = cultureCode,
                    ProductGuid = productGuid,
                    Limit = int.MaxValue,
                });

                // Drops the first character of the configured path before building the edit link;
                // a path of "/admin/" would give
                // "admin/catalog/EditProduct.aspx?id=12&parentCategoryId=3" for product 12 in
                // category 3.
                var basePath = PathService.GetPath().Substring(1);
                var editUrl = string.Format("{0}catalog/EditProduct.aspx?id={1}&parentCategoryId={2}",
                    basePath,
                    product.ProductId,
                    product.ParentCategoryId);

                // Each mapper method takes the projection and returns it, so the result is
                // reassigned after every step.
                ExpandoObject projection = new ExpandoObject();
                var productDataMapper = new ProductDataMapper();

                // A null or empty VariantSku marks a plain product and any other value marks a
                // variant; the chosen type is written into the meta block.
                var entityBaseType = string.IsNullOrEmpty(product.VariantSku) ? "product" : "productVariant";
                projection = productDataMapper.AddMeta(projection, product, entityBaseType, editUrl);
                projection = new ProductDataMapper()
                             .AddBuiltInProperties(projection, product);

                // User-defined properties are added after the meta and built-in fields, through
                // EntityDataMapper rather than ProductDataMapper.
                projection = new EntityDataMapper().AddProperties(projection, productProperties.Items);

                // Serialized with the camel-case settings from ViewHelpers, like the other read
                // endpoints.
                return Json(projection, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// Update product details
        /// </summary>
        [HttpPatch]
        [Route("{productGuid:guid}/{cultureCode}")]
        public IHttpActionResult UpdateProduct([FromUri] Guid productGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // Applies a partial update. Each request key names a property to change and maps to a
            // JSON object that carries its value or selections. Built-in fields are set first and
            // then validated; user-defined fields are handled only when the product has a
            // definition.
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
            {
                // A blank culture is rejected up front because description fields and multilingual
                // properties are stored per culture.
                if (string.IsNullOrWhiteSpace(cultureCode))
                {
                    throw new NotFoundException("Culture code must be given");
                }

                // The keys are copied with ToArray before the request dictionary goes to the
                // update helpers, so any later change to the dictionary leaves this list as the
                // caller sent it.
                var propertyNames = request.Keys.ToArray();
                var product = ProductRepository.SingleOrDefault(prod => prod.Guid == productGuid);

                if (product == null)
                {
                    throw new NotFoundException(string.Format("Could not find product with id {0}", productGuid));
                }

                // Throws UnauthorizedException when the user can neither access nor edit in any of
                // the product's catalogs, and passes at once when the product has no category
                // relation.
                AssertAccess(product);

                // Built-in fields are applied to the loaded entity before validation, because the
                // validators check the entity and not the request.
                UpdateBuiltInProperties(product, cultureCode, request);

                // Validate built in properties
                var validationErrors = ValidateBuiltInProperties(product, cultureCode);

                // If it has a definition, validate and update user defined properties
                if (product.ProductDefinition != null)
                {
                    // The helper adds its errors into the same dictionary it receives and returns
                    // that dictionary. Union therefore sees identical key/list pairs and collapses
                    // them; without this, ToDictionary would throw on the duplicate keys.
                    validationErrors = validationErrors
                            .Union(UpdateAndValidateUserDefinedProperties(cultureCode, request, product, validationErrors))
                            .ToDictionary(k => k.Key, v => v.Value);
                }

                // Errors on a property the caller sent abort the update, with names compared
                // case-insensitively. For example, a request containing "name" plus an error keyed
                // "Name" throws DetailedValidationException, and the SaveProduct pipeline is not
                // run.
                if (validationErrors.Keys.Intersect(propertyNames, StringComparer.OrdinalIgnoreCase).Any())
                {
                    throw new DetailedValidationException(validationErrors);
                }

                // The remaining errors concern properties that are not in this request, such as an
                // already invalid SKU. The product is still saved, and those errors become the
                // JSON response body instead of Ok().
                if (validationErrors.Any())
                {
                    SaveProductPipeline.Execute(product);
                    return Json(validationErrors, ViewHelpers.CamelCase);
                }

                SaveProductPipeline.Execute(product);

                return Ok();
            });
        }

        /// <summary>
        /// Delete product
        /// </summary>
        [HttpDelete]
        [Route("{productGuid:guid}")]
        public IHttpActionResult DeleteProduct([FromUri] Guid productGuid)
        {
            // Loads the product, checking only that the user can access it, then passes it to the
            // DeleteProduct pipeline; an unknown GUID raises NotFoundException.
            return TranslatingExceptionToHttpStatus(() =>
            {
                var product = LoadAndAuthorizeProduct(productGuid);

                DeleteProductPipeline.Execute(product);

                return Ok();
            });
        }

        /// <summary>
        /// Create product
        /// </summary>
        [HttpPost]
        [Route("")]
        public IHttpActionResult CreateProduct([FromBody] CreateProductRequest product)
        {
            // ProductCreator builds the entity from the request. It is validated before the
            // SaveProduct pipeline runs, so a failed validation throws before this action saves
            // anything.
            return TranslatingExceptionToHttpStatus(() =>
            {
                var result = ProductCreator.Create(product);
                // With an empty culture code, MapValidationErrors keeps description errors only
                // when they are tagged with an empty culture, so errors tied to a real culture do
                // not block creation.
                var validationErrors = ValidateBuiltInProperties(result, "");
                if (validationErrors.Any())
                {
                    var errors = "";
                    // Flattens all messages into one string: {Name: [a, b], Sku: [c]} becomes "a,b
                    // c ", including the trailing space.
                    foreach (var error in validationErrors)
                    {
                        errors += string.Join(",", error.Value) + " ";
                    }
                    throw new ValidationException(errors);
                }
                SaveProductPipeline.Execute(result);

                // SortOrder comes from the relation to the requested category, and Single requires
                // exactly one such relation on the created product; an empty CategoryGuid gives 0.
                var response = new CreateProductResponse()
                {
                    Guid = result.Guid,
                    Name = result.Name,
                    Sku = result.Sku,
                    CategoryGuid = product.CategoryGuid,
                    SortOrder = product.CategoryGuid != Guid.Empty ? result.CategoryProductRelations.Single(x => x.Category.Guid == product.CategoryGuid).SortOrder : 0
                };
                return Json(response);
            });
        }

        /// <summary>
        /// Get products
        /// </summary>
        [HttpGet]
        [Route("{cultureCode}")]
        public async Task<IHttpActionResult> GetProducts([FromUri] string cultureCode, int? limit = 30, int? startAt = null, string searchTerm = "", string sort = "", bool includeVariants = false)
        {
            // Lists one page of products for the culture, limited to the catalogs the current user
            // can see. A null limit falls back to 30 and a null startAt falls back to index 0.
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var productCatalogGuids = SecurityService.GetProductCatalogs().Select(x => x.Guid).ToList();

                // The page holds up to Limit items starting at StartAtIndex; TotalCount from this
                // result feeds the X-total-count header.
                var productsBuiltInPropertiesQueryResult = ProductsQuery.Execute(new ProductsBuiltInPropertiesQueryArgs
                {
                    CultureCode = cultureCode,
                    Limit = limit.GetValueOrDefault(30),
                    StartAtIndex = startAt.GetValueOrDefault(),
                    SearchTerm = searchTerm,
                    Sort = sort,
                    IncludeVariants = includeVariants,
                    ProductCatalogGuids = productCatalogGuids
                });

                // Fetches user-defined properties only for the GUIDs on the current page; Limit is
                // int.MaxValue so every property of those products arrives in one result.
                var productsPropertiesQueryResult = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs
                {
                    ProductGuids = productsBuiltInPropertiesQueryResult.Items.Select(x => x.Guid).ToList(),
                    CultureCode = cultureCode,
                    Limit = int.MaxValue,
                    Sort = sort
                });

                var productData = new List<dynamic>();

                foreach (var product in productsBuiltInPropertiesQueryResult.Items)
                {
                    ExpandoObject projection = new ExpandoObject();
                    var productDataMapper = new ProductDataMapper();

                    // The path and edit URL are computed for each product; unlike ProductDetails,
                    // this link carries no parentCategoryId.
                    var basePath = PathService.GetPath().Substring(1);
                    var editUrl = string.Format("{0}catalog/EditProduct.aspx?id={1}", basePath, product.ProductId);

                    var entityBaseType = product.VariantSku.IsNullOrEmpty() ? "product" : "productVariant";
                    projection = productDataMapper.AddMeta(projection, product, entityBaseType, editUrl);
                    projection = productDataMapper.AddBuiltInProperties(projection, product);

                    //Dynamic Product properties
                    var productUserDefinedProperties = productsPropertiesQueryResult.Items.Where(x => x.Guid == product.Guid);
                    // Each projection receives only the property rows whose Guid matches its
                    // product, filtered in memory from the combined result.
                    projection = productDataMapper.AddProperties(projection, productUserDefinedProperties);

                    productData.Add(projection);
                }

                // pricing
                if (productsBuiltInPropertiesQueryResult.Items.Any())
                {
                    // Prices are attached to the projections already built and matched by the
                    // Meta.Guid that AddMeta gave each one; this step is skipped when the page is
                    // empty.
                    AddPrices(productData, productsBuiltInPropertiesQueryResult.Items.Select(x => x.Guid).ToList());
                }

                // The JSON result is executed here so the total-count header can be added to the
                // raw HttpResponseMessage before it is returned.
                var response = await Json(productData, ViewHelpers.CamelCase).ExecuteAsync(default(System.Threading.CancellationToken));
                response.Headers.Add("X-total-count", productsBuiltInPropertiesQueryResult.TotalCount.ToString());
                return new ResponseMessageResult(response);
            });
        }

        /// <summary>
        /// Get product definitions
        /// </summary>
        [HttpGet]
        [Route("definitions")]
        public async Task<IHttpActionResult> Definitions()
        {
            // Returns only the name and GUID of each definition of type "Products";
            // FullDefinitions serves the full field layout.
            var definitions = ProductDefinitionQuery.Execute(new Catalog.Models.DefinitionsForTypeQueryArgs { Type = "Products" })
                                                    .Items
                                                    .Select(x => new Definition() { Name = x.Name, Guid = x.Guid });

            return Json(definitions);
        }

        /// <summary>
        /// Get full product definitions
        /// </summary>
        [HttpGet]
        [Route("definitions/full")]
        public async Task<IHttpActionResult> FullDefinitions()
        {
            // Conditional GET: the newest modification time across product definitions, data types
            // and price groups decides whether a client's cached metadata is still current.
            var lastModifiedDate = GetLastModifiedDate();

            // The header date is read as UTC. If it is equal to or later than the last
            // modification, 304 Not Modified is returned without a body; both sides are whole
            // seconds because GetLastModifiedDate strips milliseconds.
            if (Request.Headers.IfModifiedSince.HasValue && DateTime.Compare(DateTime.SpecifyKind(Request.Headers.IfModifiedSince.Value.DateTime, DateTimeKind.Utc), lastModifiedDate) >= 0)
            {
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.NotModified));
            }

            var definitions = new List<object>();
            // Definitions and their fields are loaded in the current localization culture, and
            // each definition becomes one dictionary in the response list.
            foreach (var definition in ProductDefinitionsQuery.Execute(new ProductDefinitionsAndDefinitionFieldsQueryArgs
            {
                CultureCode = LocalizationContext.CurrentCultureCode
            }).Items)
            {
                AddPropertiesForDefinition(definitions, definition);
            }

            var response = await Json(definitions, ViewHelpers.CamelCase).ExecuteAsync(default(System.Threading.CancellationToken));
            // Public caching plus Last-Modified let clients and proxies send If-Modified-Since on
            // the next request, which the check above answers.
            response.Headers.CacheControl = new CacheControlHeaderValue { Public = true };
            response.Content.Headers.LastModified = lastModifiedDate;

            return new ResponseMessageResult(response);
        }

        /// <summary>
        /// Delete product pipeline
        /// </summary>
        public IPipeline<Product> DeleteProductPipeline
        {
            // Created from PipelineFactory by name on every read of the property; nothing is
            // cached in a field.
            get { return PipelineFactory.Create<Product>("DeleteProduct"); }
        }

        /// <summary>
        /// Product Definition and Fields query
        /// </summary>
        public IQuery<ProductDefinitionsAndDefinitionFieldsQueryArgs, ProductDefinitionsAndDefinitionFieldsQueryResult> ProductDefinitionsQuery
        {
            // Resolved by the registration name "ProductDefinitionsAndDefinitionFieldsQuery", so a
            // component with that name must be registered.
            get { return ObjectFactory.Instance.Resolve<IQuery<ProductDefinitionsAndDefinitionFieldsQueryArgs, ProductDefinitionsAndDefinitionFieldsQueryResult>>("ProductDefinitionsAndDefinitionFieldsQuery"); }
        }

        /// <summary>
        /// Gets the security service.
        /// </summary>
        /// <value>The security service.</value>
        public ISecurityService SecurityService
        {
            // Like the other service properties here, resolved from ObjectFactory on each access
            // rather than held in a field.
            get { return ObjectFactory.Instance.Resolve<ISecurityService>(); }
        }

        /// <summary>
        /// Supplies the base path that the edit URLs in ProductDetails and GetProducts are built
        /// from.
        /// </summary>
        public IPathService PathService
        {
            get { return ObjectFactory.Instance.Resolve<IPathService>(); }
        }

        /// <summary>
        /// Resolved without a name, unlike ProductDefinitionsQuery, so the default registration for
        /// this query type is used.
        /// </summary>
        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> ProductDefinitionQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>(); }
        }

        /// <summary>
        /// Used for the modification time in GetLastModifiedDate, for the price fields in the
        /// definitions, and for the group lookup in UpsertPrice.
        /// </summary>
        public IRepository<PriceGroup> PriceGroupRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>(); }
        }

        /// <summary>
        /// Supplies the culture for FullDefinitions, which takes no culture code from the route.
        /// </summary>
        public ILocalizationContext LocalizationContext
        {
            get { return ObjectFactory.Instance.Resolve<ILocalizationContext>(); }
        }

        /// <summary>
        /// Gets the product definition repository.
        /// </summary>
        /// <value>The product definition repository.</value>
        public IRepository<ProductDefinition> ProductDefinitionRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<ProductDefinition>>(); }
        }

        /// <summary>
        /// Gets the get product builtin properties query.
        /// </summary>
        /// <value>The get product builtin properties query.</value>
        public IQuery<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult> ProductBuiltInPropertiesQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult>>(); }
        }

        /// <summary>
        /// Gets the product properties query.
        /// </summary>
        /// <value>The product properties query.</value>
        public IQuery<ProductPropertiesQueryArgs, ProductPropertiesQueryResult> ProductPropertiesQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<ProductPropertiesQueryArgs, ProductPropertiesQueryResult>>(); }
        }

        /// <summary>
        /// Gets the data type repository.
        /// </summary>
        /// <value>The data type repository.</value>
        public IRepository<DataType> DataTypeRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<DataType>>(); }
        }

        /// <summary>
        /// Gets the image service.
        /// </summary>
        /// <value>The image service.</value>
        public IImageService ImageService
        {
            get { return ObjectFactory.Instance.Resolve<IImageService>(); }
        }

        /// <summary>
        /// Gets the product repository.
        /// </summary>
        /// <value>The product repository.</value>
        public IRepository<Product> ProductRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<Product>>(); }
        }

        /// <summary>
        /// Gets the product property repository.
        /// </summary>
        /// <value>The product property repository.</value>
        public IRepository<ProductProperty> ProductPropertyRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<ProductProperty>>(); }
        }

        /// <summary>
        /// Gets the product description property repository.
        /// </summary>
        public IRepository<ProductDescriptionProperty> ProductDescriptionPropertyRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<ProductDescriptionProperty>>(); }
        }

        /// <summary>
        /// Gets the product description repository.
        /// </summary>
        public IRepository<ProductDescription> ProductDescriptionRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<ProductDescription>>(); }
        }

        /// <summary>
        /// Gets the product validator.
        /// </summary>
        /// <value>The product validator.</value>
        public AbstractValidator<Product> ProductValidator
        {
            // Used for non-variant products; this validator and VariantValidator share the type
            // AbstractValidator<Product> and are told apart only by registration name.
            get { return ObjectFactory.Instance.Resolve<AbstractValidator<Product>>("ProductValidator"); }
        }

        /// <summary>
        /// Gets the variant validator.
        /// </summary>
        /// <value>The variant validator.</value>
        public AbstractValidator<Product> VariantValidator
        {
            // ValidateBuiltInProperties picks this one when product.IsVariant is true.
            get { return ObjectFactory.Instance.Resolve<AbstractValidator<Product>>("VariantValidator"); }
        }

        /// <summary>
        /// Gets the save product pipeline.
        /// </summary>
        /// <value>The save product pipeline.</value>
        public IPipeline<Product> SaveProductPipeline
        {
            // Run after the writes in this controller to persist the product; a pipeline is
            // requested from the factory each time the property is read.
            get { return PipelineFactory.Create<Product>("SaveProduct"); }
        }


        /// <summary>
        /// Gets the product create.
        /// </summary>
        /// <value>The product create.</value>
        public ICreateProduct ProductCreator
        {
            get { return ObjectFactory.Instance.Resolve<ICreateProduct>(); }
        }

        /// <summary>
        /// Gets the products query.
        /// </summary>
        public IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult> ProductsQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult>>(); }
        }

        /// <summary>
        /// Gets the products properties query.
        /// </summary>
        public IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult> ProductsPropertiesQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>>(); }
        }

        /// <summary>
        /// Gets products unit price query.
        /// </summary>
        public IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult> ProductsUnitPriceQuery
        {
            // Shared by AddPrices, which asks for minimum quantity 1, and GetPrices, which passes
            // the caller's minimum quantity.
            get { return ObjectFactory.Instance.Resolve<IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult>>(); }
        }

        /// <summary>
        /// Gets the product relation repository.
        /// </summary>
        public IRepository<ProductRelation> ProductRelationRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<ProductRelation>>(); }
        }

        /// <summary>
        /// Finds relation types by GUID for UpsertRelation and DeleteRelation.
        /// </summary>
        public IRepository<ProductRelationType> ProductRelationTypeRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<ProductRelationType>>(); }
        }

        /// <summary>
        /// Asserts access to the product
        /// </summary>
        /// <param name="product"></param>
        private void AssertAccess(Product product)
        {
            // A product with no category relation skips both permission checks below.
            if (!product.CategoryProductRelations.Any())
            {
                // The product is not in any categories at the moment (e.g. is being created as of right now).
                // Skip user permission checks.
                return;
            }

            // A variant is checked against its parent's catalogs, because the categories are read
            // from the parent product. Distinct removes repeats when a product sits in several
            // categories of one catalog.
            var productCatalogsForProduct = product.IsVariant
                                          ? product.ParentProduct.CategoryProductRelations.Select(relation => relation.Category.ProductCatalog).Distinct().ToArray()
                                          : product.CategoryProductRelations.Select(relation => relation.Category.ProductCatalog).Distinct().ToArray();

            // Throw an unauthorized exception if the authenticated user does not have sufficient permissions to access the product.
            if (productCatalogsForProduct.All(catalog => !SecurityService.UserCanAccess(catalog)))
            {
                // Access is refused only when no catalog grants it; one accessible catalog is
                // enough.
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog.");
            }

            // Editing is judged the same way: it is refused only when the user may edit in none of
            // the catalogs.
            if (productCatalogsForProduct.All(catalog => !SecurityService.CanEditProduct(catalog)))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to edit product " + product.Name + ".");
            }
        }

        /// <summary>
        /// Updates the built in properties.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="cultureCode">The culture code.</param>
        protected virtual void UpdateBuiltInProperties(Product product, String cultureCode, Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // Each known key is passed to the Consume extension with a setter that reads the
            // token. Scalar fields read field["value"], and booleans are converted with
            // ToObject<bool>.
            request.Consume("sku", field => product.Sku = field["value"].ToString());
            request.Consume("variantSku", field => product.VariantSku = field["value"].ToString());
            request.Consume("name", field => product.Name = field["value"].ToString());
            request.Consume("displayOnWebsite", field => product.DisplayOnSite = field["value"].ToObject<bool>());
            // Image pickers send a "selected" array: its first entry becomes the media id, and an
            // empty array sets the id to null.
            request.Consume("thumbnailImage", field => product.ThumbnailImageMediaId = field["selected"].FirstOrDefault()?.ToString());
            request.Consume("primaryImage", field => product.PrimaryImageMediaId = field["selected"].FirstOrDefault()?.ToString());
            // The definition is found by the GUID in selected[0]; Single throws when no
            // definition, or more than one, has that GUID.
            request.Consume("definition", field => product.ProductDefinition = ProductDefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single());
            // Description fields live on the product's per-culture description: FindOrCreate is
            // called with the culture and the product, and the value is written onto the
            // description it returns.
            request.Consume("displayName", field => product.ProductDescriptions.FindOrCreate(cultureCode, product).DisplayName = request["displayName"]["value"].ToString());
            request.Consume("shortDescription", field => product.ProductDescriptions.FindOrCreate(cultureCode, product).ShortDescription = request["shortDescription"]["value"].ToString());
            request.Consume("longDescription", field => product.ProductDescriptions.FindOrCreate(cultureCode, product).LongDescription = request["longDescription"]["value"].ToString());
        }

        /// <summary>
        /// Validates the built in properties.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="cultureCode">The culture code.</param>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(Product product, string cultureCode)
        {
            // IsVariant picks the validator, and the FluentValidation result is reshaped into the
            // property-to-messages dictionary the API returns.
            var validator = product.IsVariant ? this.VariantValidator : this.ProductValidator;
            var result = validator.Validate(product);
            return MapValidationErrors(cultureCode, result);
        }

        /// <summary>
        /// Turns a FluentValidation result into property-name keys, each holding a list of
        /// messages; a valid result gives an empty dictionary.
        /// </summary>
        protected virtual Dictionary<string, List<string>> MapValidationErrors(string cultureCode, FluentValidation.Results.ValidationResult result)
        {
            var errors = new Dictionary<string, List<string>>();
            if (!result.IsValid)
            {
                foreach (var validationResult in result.Errors)
                {
                    // Description errors carry a CustomState that names a culture and a property;
                    // other errors have no state and go to the else branch.
                    var state = (ProductDescriptionValidator.CustomState)validationResult.CustomState;
                    if (state != null)
                    {
                        // Only description errors for the requested culture are kept, keyed by the
                        // state's property name; errors for other cultures are dropped.
                        if (state.cultureCode == cultureCode)
                        {
                            errors.CollectForKey(state.propertyName, validationResult.ErrorMessage);
                        }
                    }
                    else
                    {
                        // Errors without custom state are keyed by FluentValidation's own
                        // PropertyName.
                        errors.CollectForKey(validationResult.PropertyName, validationResult.ErrorMessage);
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Validates each request entry and stores it as a user-defined property of the product's
        /// definition; the entry's "guid" must name a field of that definition.
        /// </summary>
        protected virtual Dictionary<string, List<string>> UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, Newtonsoft.Json.Linq.JToken> data, Product product, Dictionary<string, List<string>> validationErrors)
        {
            foreach (var reqest in data)
            {
                // Each entry needs a parseable "guid": a missing one fails on ToString, and a
                // malformed one makes the Guid constructor throw FormatException.
                var guid = new Guid(reqest.Value["guid"].ToString());

                // A missing "selected" becomes an empty array, so the required check and
                // UpdateValue handle both request shapes the same way.
                var selected = reqest.Value["selected"] != null ? reqest.Value["selected"].ToObject<Newtonsoft.Json.Linq.JArray>() : new Newtonsoft.Json.Linq.JArray();
                var value = reqest.GetUnparsedValue()["value"];
                var key = reqest.Key;
                // Single requires exactly one ProductDefinitionField with this GUID on the
                // definition; otherwise InvalidOperationException is thrown.
                var definitionField = (product.ProductDefinition.GetDefinitionFields().OfType<ProductDefinitionField>()).Single(df => df.Guid == guid);

                // A non-nullable data type needs a non-empty value or at least one selection;
                // {"value": "", "selected": []} under key "color" adds "'color' must have a
                // value".
                if (!definitionField.DataType.Nullable)
                {
                    if (value == null || value.ToString() == "")
                    {
                        if (!selected.Any())
                        {
                            validationErrors.CollectForKey(key, string.Format("'{0}' must have a value", key));
                        }
                    }
                }

                // validate string against regex
                if (!string.IsNullOrWhiteSpace(definitionField.DataType.ValidationExpression) && definitionField.DataType.RegexValidationEnabled)
                {
                    // The regex is built for each entry from the data type's expression. IsMatch
                    // succeeds on a match anywhere in the text unless the expression anchors
                    // itself.
                    var r = new Regex(definitionField.DataType.ValidationExpression);

                    if (!r.IsMatch(value.ToString()))
                    {
                        // Invalid value according to validation expression. Return a validation error.
                        validationErrors.CollectForKey(key, string.Format("'{0}' does not have a valid format", key));
                    }
                }

                // The dictionary also holds the built-in errors, so any error, earlier or from
                // this entry, ends the loop here. Entries handled before this point are already
                // saved, and later entries are not touched.
                if (validationErrors.Any())
                {
                    return validationErrors;
                }

                // Multilingual fields are stored per culture as ProductDescriptionProperty rows;
                // all other fields are stored once per product as ProductProperty rows.
                if (definitionField.Multilingual)
                {
                    if (cultureCode == null)
                    {
                        throw new ValidationException("cultureCode must be given when updating multilingual properties");
                    }

                    // Looks up the existing value for this field, product and culture;
                    // SingleOrDefault throws if more than one row matches.
                    var productProperty = ProductDescriptionPropertyRepository.Select(pp =>
                        pp.ProductDefinitionField.Guid == guid && pp.ProductDescription.Product == product &&
                        pp.ProductDescription.CultureCode == cultureCode).SingleOrDefault();

                    if (productProperty == null)
                    {
                        // A new property is attached to the product's existing description for
                        // this culture when one exists.
                        productProperty = new ProductDescriptionProperty
                        {
                            Guid = Guid.NewGuid(),
                            ProductDescription = ProductDescriptionRepository.SingleOrDefault(x => x.Product == product && x.CultureCode == cultureCode),
                            ProductDefinitionField = definitionField
                        };
                        // When the culture has no description yet, a new one is created with
                        // DisplayName copied from the product name.
                        if (productProperty.ProductDescription == null)
                        {
                            productProperty.ProductDescription = new ProductDescription()
                            {
                                Product = product,
                                CultureCode = cultureCode,
                                DisplayName = product.Name
                            };
                        }
                    }

                    // UpdateValue receives the raw text, or null when no value was sent, together
                    // with the selections as strings and the definition field.
                    productProperty.UpdateValue(value != null ? value.ToString():null, selected.Select(x => x.ToString()).ToList(), definitionField);

                    // Saved right away for each entry, before UpdateProduct runs the product
                    // through the SaveProduct pipeline.
                    ProductDescriptionPropertyRepository.Save(productProperty);
                }
                else
                {
                    // Non-multilingual values are matched by field GUID and product only; the
                    // culture plays no part.
                    var productProperty = ProductPropertyRepository.Select(pp => pp.ProductDefinitionField.Guid == guid && pp.Product == product).SingleOrDefault();

                    if (productProperty == null)
                    {
                        productProperty = new ProductProperty { Product = product, Guid = Guid.NewGuid(), ProductDefinitionField = definitionField };
                    }

                    // Same as the multilingual branch, except that the selections are passed as a
                    // lazy sequence rather than a list.
                    productProperty.UpdateValue(value != null ? value.ToString():null, selected.Select(x => x.ToString()), definitionField);

                    ProductPropertyRepository.Save(productProperty);
                }
            }

            return validationErrors;
        }

        /// <summary>
        /// Builds one dictionary that describes a definition for the editor: a "Definition" picker
        /// entry, one entry per definition field keyed by field name, then the shared built-in and
        /// price fields. The dictionary is appended to productMetadata, which is also returned.
        /// </summary>
        public virtual object AddPropertiesForDefinition(List<object> productMetadata, ProductDefinitionsAndDefinitionFieldsQueryResult.Item definition)
        {
            // The picker entry carries the definition's GUID and is always marked required.
            var definitionObj = new Dictionary<string, object>
            {{
                "Definition", new DefinitionField
                {
                    Guid = definition.DefinitionGuid,
                    Label = "Definition",
                    Placeholder = "Select definition",
                    Validation = new Validation { Required = true },
                    Editor =  Constants.Editors.DefinitionPickerEditor
                }
            }};

            foreach (var defField in definition.DefinitionFields)
            {
                var definitionField = new DefinitionField
                {
                    Editor = defField.Editor,
                    Label = defField.Label,
                    Multilingual = defField.Multilingual,
                    Description = defField.Description,
                    IsVariantProperty = defField.IsVariantProperty,
                    Validation = new Validation
                    {
                        Required = defField.Required,
                        Regex = defField.ValidationExpression
                    },
                    Guid = defField.DefinitionFieldGuid //Setting Guid for Web Api V2
                };


                // Options is never null: it is an empty list when the field has none, so the JSON
                // always contains an array.
                if (defField.Options.Any())
                {
                    definitionField.Options = defField.Options.Select(x => new Option()
                    {
                        Guid = x.Guid,
                        Label = x.Label
                    }).ToList();
                }
                else
                {
                    definitionField.Options = new List<Option>();
                }

                // The indexer overwrites, so a field whose name matches an earlier key replaces
                // that entry.
                definitionObj[defField.Name] = definitionField;
            }

            // Shared fields are added after the definition's own fields, so a definition field
            // named, for example, "Name" or "Sku" is replaced by the fixed entry.
            AddSharedDefinitionFieldsToDefinition(definitionObj);
            productMetadata.Add(definitionObj);

            return productMetadata;

        }

        /// <summary>
        /// Loads the and authorize product.
        /// </summary>
        /// <param name="productGuid">The product guid.</param>
        /// <returns>Product.</returns>
        protected virtual Product LoadAndAuthorizeProduct(Guid productGuid)
        {
            // Unlike AssertAccess, this checks only UserCanAccess on the product itself and makes
            // no edit-permission check.
            var product = ProductRepository.SingleOrDefault(x => x.Guid == productGuid);

            if (product == null)
            {
                throw new NotFoundException(String.Format("Product with GUID {0} not found", productGuid));
            }

            if (!SecurityService.UserCanAccess(product))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product " + product.Name);
            }

            return product;
        }

        /// <summary>
        /// Return the latest modified date of ProductDefinition, DataType or PriceGroup
        /// </summary>
        protected virtual DateTime GetLastModifiedDate()
        {
            // Max runs over each whole table; for price groups this includes deleted ones, which
            // the definitions response leaves out.
            var productDefintionLastModifiedDate = ProductDefinitionRepository.Select().Max(productDefinition => productDefinition.ModifiedOn);
            var dataTypeLastModifiedDate = DataTypeRepository.Select().Max(dataType => dataType.ModifiedOn);
            var priceGroupLastModifiedDate = PriceGroupRepository.Select().Max(priceGroup => priceGroup.ModifiedOn);

            // The latest of the three times becomes the Last-Modified value.
            var lastModifiedDate = new[]
            {
                productDefintionLastModifiedDate,
                dataTypeLastModifiedDate,
                priceGroupLastModifiedDate
            }.Max();

            // The stored time is labelled UTC without conversion and its milliseconds are cut,
            // because HTTP date headers hold whole seconds. A time of 10:15:30.750 becomes
            // 10:15:30.000, so an If-Modified-Since of 10:15:30 counts as not modified.
            return DateTime.SpecifyKind(lastModifiedDate, DateTimeKind.Utc).AddMilliseconds(-lastModifiedDate.Millisecond);
        }

        /// <summary>
        /// Adds the built-in fields that every definition shares, each with a fixed GUID, label,
        /// placeholder and editor. It then adds one price field for each non-deleted price group
        /// the user may access.
        /// </summary>
        public virtual void AddSharedDefinitionFieldsToDefinition(Dictionary<string, object> definition)
        {
            //hardcoded DefinitionField for Name
            definition["Name"] = new DefinitionField
            {
                Label = "Name",
                Placeholder = "Enter name",
                Validation = new Validation { Required = true },
                Guid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A"),
                Editor = Constants.Editors.ShortTextEditor
            };
            definition["Sku"] = new DefinitionField
            {
                Label = "SKU",
                Placeholder = "Enter SKU",
                Validation = new Validation { Required = true },
                Guid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B"),
                Editor = Constants.Editors.ShortTextEditor
            };
            // VariantSku is the only shared field flagged IsVariantProperty.
            definition["VariantSku"] = new DefinitionField
            {
                Label = "Variant SKU",
                Placeholder = "Enter variant SKU",
                Validation = new Validation { Required = true },
                Guid = new Guid("F6EA1847-2A0B-42D0-8255-33970AC868E2"),
                Editor = Constants.Editors.ShortTextEditor,
                IsVariantProperty = true
            };
            definition["DisplayOnWebsite"] = new DefinitionField
            {
                Label = "Display on site",
                Placeholder = "Display on site?",
                Validation = new Validation(),
                Guid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C"),
                Editor = Constants.Editors.BooleanEditor,
            };
            definition["ThumbnailImage"] = new DefinitionField
            {
                Label = "Thumbnail",
                Placeholder = "Thumbnail image",
                Validation = new Validation(),
                Guid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B"),
                Editor = Constants.Editors.MediaEditor
            };
            definition["PrimaryImage"] = new DefinitionField
            {
                Label = "Image",
                Placeholder = "Primary image",
                Validation = new Validation(),
                Guid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79"),
                Editor = Constants.Editors.MediaEditor
            };
            definition["Rating"] = new DefinitionField
            {
                Label = "Rating",
                Placeholder = "Enter Rating",
                Validation = new Validation(),
                Guid = new Guid("C2DAC463-7E87-4F55-992A-882545B85698"),
                Editor = Constants.Editors.NumberEditor
            };
            definition["CreatedBy"] = new DefinitionField
            {
                Label = "Created By",
                Placeholder = "Created By",
                Validation = new Validation(),
                Guid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D"),
                Editor = Constants.Editors.ShortTextEditor,
            };
            definition["ModifiedBy"] = new DefinitionField
            {
                Label = "Modified By",
                Placeholder = "Modified By",
                Validation = new Validation(),
                Guid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D"),
                Editor = Constants.Editors.ShortTextEditor,
            };
            definition["CreatedOn"] = new DefinitionField
            {
                Label = "Created On",
                Placeholder = "Created On",
                Validation = new Validation(),
                Guid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423"),
                Editor = Constants.Editors.DateTimeEditor,
            };
            definition["ModifiedOn"] = new DefinitionField
            {
                Label = "Modified On",
                Placeholder = "Modified On",
                Validation = new Validation(),
                Guid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B"),
                Editor = Constants.Editors.DateTimeEditor,
            };
            // The three description fields are flagged Multilingual, in line with
            // UpdateBuiltInProperties writing them to the per-culture description.
            definition["DisplayName"] = new DefinitionField
            {
                Label = "Display Name",
                Placeholder = "Display Name",
                Validation = new Validation(),
                Guid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B"),
                Editor = Constants.Editors.ShortTextEditor,
                Multilingual = true,
            };
            definition["ShortDescription"] = new DefinitionField
            {
                Label = "Short description",
                Placeholder = "Short description",
                Validation = new Validation(),
                Guid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5"),
                Editor = Constants.Editors.LongTextEditor,
                Multilingual = true
            };
            definition["LongDescription"] = new DefinitionField
            {
                Label = "Long description",
                Placeholder = "Long description",
                Validation = new Validation(),
                Guid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D"),
                Editor = Constants.Editors.RichText,
                Multilingual = true
            };
            definition["ProductRelationType.Name"] = new DefinitionField
            {
                Label = "Product relation type name",
                Placeholder = "Product relation type name",
                Validation = new Validation(),
                Guid = new Guid("89F155DE-BF3A-4369-BE2D-216EC355A31C"),
                Editor = Constants.Editors.ShortTextEditor,
                Multilingual = false
            };
            definition["ProductRelationType.Description"] = new DefinitionField
            {
                Label = "Product relation type description",
                Placeholder = "Product relation type description",
                Validation = new Validation(),
                Guid = new Guid("6B65D7C1-3EAE-446A-9222-BC21853B74DB"),
                Editor = Constants.Editors.RichText,
                Multilingual = false
            };

            // Deleted groups are excluded inside the query. AsEnumerable makes the SecurityService
            // check run in memory on the projected rows instead of becoming part of the query.
            var priceGroups = PriceGroupRepository.Select(priceGroup => !priceGroup.Deleted)
                .Select(priceGroup => new { priceGroup.Name, priceGroup.Guid, PlaceHolder = priceGroup.Description, ISOCode = priceGroup.Currency.ISOCode })
                .AsEnumerable()
                .Where(model => SecurityService.UserCanAccess(model.Guid));

            foreach (var priceGroup in priceGroups)
            {
                // Price fields are keyed by group name and use an anonymous shape with PriceEditor
                // and the currency ISO code; a group whose name matches a built-in key replaces
                // that entry. IsVariantProperty is written as an explicit null.
                definition[priceGroup.Name] = new
                {
                    Name = priceGroup.Name,
                    Guid = priceGroup.Guid,
                    PlaceHolder = priceGroup.PlaceHolder,
                    Validation = new Validation(),
                    ISOCode = priceGroup.ISOCode,
                    Editor = Constants.Editors.PriceEditor,
                    IsVariantProperty = (bool?)null
                };
            }
        }

        /// <summary>
        /// Adds each visible price group's unit price at minimum quantity 1 to the matching product
        /// projection, under the price group's name.
        /// </summary>
        private void AddPrices(dynamic productData, IList<Guid> productGuids)
        {
            // With no visible price group the projections are left without prices, whereas
            // GetPrices throws in the same case.
            var priceGroupGuids = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();
            if (!priceGroupGuids.Any())
            {
                return;
            }

            var unitPricesResult = this.ProductsUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs
            {
                ProductGuids = productGuids,
                PriceGroupGuids = priceGroupGuids,
                MinimumQuantity = 1
            });

            // Grouping by product GUID gives at most one group per product, so SingleOrDefault
            // below cannot meet duplicates.
            var unitPricesGroups = unitPricesResult.Items.GroupBy(x => x.ProductGuid).ToList();

            foreach (var expandoProduct in productData)
            {
                // The ExpandoObject is used as a dictionary so that price group names, which need
                // not be valid member names, can serve as keys.
                var productDictionary = expandoProduct as IDictionary<string, object>;
                // Meta.Guid is read dynamically from the projection that AddMeta built; products
                // without prices get no price keys.
                var unitPricesForProduct = unitPricesGroups.SingleOrDefault(x => x.Key == expandoProduct.Meta.Guid);
                if (unitPricesForProduct != null)
                {
                    foreach (var unitPrice in unitPricesForProduct)
                    {
                        productDictionary[unitPrice.PriceGroupName] = new
                        {
                            UnitPrice = unitPrice.UnitPrice,
                            PriceGroupGuid = unitPrice.PriceGroupGuid,
                            MinimumQuantity = unitPrice.MinimumQuantity
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure one relation of this type exists from product to otherProduct, and returns
        /// true only when it had to be created; Save is called in both cases.
        /// </summary>
        private bool CreateRelation(Product product, Product otherProduct, ProductRelationType relationType)
        {
            var relationCreated = false;

            var productRelation = ProductRelationRepository.Select(relation => relation.Product == product && relation.RelatedProduct == otherProduct && relation.ProductRelationType == relationType).FirstOrDefault();
            if (productRelation == null)
            {
                productRelation = new ProductRelation { Product = product, RelatedProduct = otherProduct, ProductRelationType = relationType };
                relationCreated = true;
            }
            ProductRelationRepository.Save(productRelation);
            return relationCreated;
        }

        /// <summary>
        /// Get prices for a product
        /// </summary>
        [HttpGet]
        [Route("{productGuid:guid}/prices")]
        public async Task<IHttpActionResult> GetPrices([FromUri] Guid productGuid, int minimumQuantity = 0)
        {
            // Lists the unit prices of one product across the user's price groups at the given
            // minimum quantity (0 by default), keyed by price group name.
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var priceGroupGuids = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();
                if (!priceGroupGuids.Any())
                {
                    throw new UnauthorizedException("Current user has no access to any price groups.");
                }

                var unitPrices = ProductsUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs
                {
                    ProductGuids = new List<Guid> { productGuid },
                    PriceGroupGuids = priceGroupGuids,
                    MinimumQuantity = minimumQuantity
                }).Items;

                Dictionary<string, object> result = new Dictionary<string, object>();
                foreach (var unitPrice in unitPrices)
                {
                    // A later item with the same price group name replaces an earlier one in the
                    // dictionary.
                    result[unitPrice.PriceGroupName] = new
                    {
                        UnitPrice = unitPrice.UnitPrice,
                        PriceGroupGuid = unitPrice.PriceGroupGuid,
                        MinimumQuantity = unitPrice.MinimumQuantity
                    };
                }

                var response = await Json(result, ViewHelpers.CamelCase).ExecuteAsync(default(System.Threading.CancellationToken));
                // The header counts the items returned by the query.
                response.Headers.Add("X-total-count", unitPrices.Count.ToString());
                return new ResponseMessageResult(response);
            });
        }

        /// <summary>
        /// Insert or Update Price for a product
        /// </summary>
        [HttpPatch]
        [Route("{productGuid:guid}/prices")]
        public IHttpActionResult UpsertPrice([FromUri] Guid productGuid, UpdatePriceRequest updatePriceRequest)
        {
            // Inserts, updates or removes one price, identified by product, price group and
            // minimum quantity; a null Value means remove. It returns 201 on insert, 200 on update
            // or removal, and 304 when nothing changes.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // Find product and check access rights.
                var product = ProductRepository.SingleOrDefault(x => x.Guid == productGuid);
                if (product == null)
                {
                    throw new NotFoundException(string.Format("Could not find product with GUID {0}.", productGuid));
                }

                var priceGroup = PriceGroupRepository.SingleOrDefault(x => x.Guid == updatePriceRequest.PriceGroupGuid);
                if (priceGroup == null)
                {
                    throw new NotFoundException(string.Format("Could not find price group with GUID {0}.", updatePriceRequest.PriceGroupGuid));
                }

                // The user must be able to access the price group and must be allowed to edit
                // products in at least one of the catalogs the user can see; that second check is
                // not tied to the product's own catalogs.
                if (!this.SecurityService.UserCanAccess(priceGroup))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to edit prices for price group  " + product.Name + ".");
                }

                if (!SecurityService.GetProductCatalogs().ToList().Any(x => SecurityService.CanEditProduct(x)))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to edit product " + product.Name + ".");
                }

                var removePrice = !updatePriceRequest.Value.HasValue;

                // A matching price must agree on product, price group and exact minimum quantity;
                // a different quantity counts as a separate price.
                var productPrice = product.ProductPrices
                    .FirstOrDefault(x => x.Product.Guid == productGuid
                        && x.Price.PriceGroup.Guid == updatePriceRequest.PriceGroupGuid
                        && x.MinimumQuantity == updatePriceRequest.MinimumQuantity);

                // Add new price if no product price object is found.
                if (productPrice == null)
                {
                    // Price does not exist and should be removed => NotModified.
                    if (removePrice)
                    {
                        // Removing a price that does not exist changes nothing, so 304 is
                        // returned.
                        return this.ResponseMessage(Request.CreateResponse(HttpStatusCode.NotModified));
                    }

                    // Otherwise insert new product price.
                    var newProductPrice = new ProductPrice
                    {
                        Price = new Price { Amount = updatePriceRequest.Value.Value, PriceGroup = priceGroup },
                        MinimumQuantity = updatePriceRequest.MinimumQuantity,
                        Product = product
                    };

                    // Add new product price to list in product and save.
                    product.ProductPrices.Add(newProductPrice);
                    this.SaveProductPipeline.Execute(product);

                    // The new price is persisted as part of the product through the SaveProduct
                    // pipeline, then 201 Created is returned.
                    return this.ResponseMessage(Request.CreateResponse(HttpStatusCode.Created));
                }

                // Update existing product price.
                if (productPrice.Price.Amount.Equals(updatePriceRequest.Value))
                {
                    return this.ResponseMessage(Request.CreateResponse(HttpStatusCode.NotModified));
                }

                if (removePrice)
                {
                    // The price is taken out of the product's collection and Delete is called on
                    // it before the product is saved.
                    product.ProductPrices.Remove(productPrice);
                    productPrice.Delete();
                    this.SaveProductPipeline.Execute(product);
                    return this.ResponseMessage(Request.CreateResponse(HttpStatusCode.OK));
                }
                else
                {
                    // An existing price with a different amount is updated in place.
                    productPrice.Price.Amount = updatePriceRequest.Value.Value;
                    this.SaveProductPipeline.Execute(product);
                    return this.ResponseMessage(Request.CreateResponse(HttpStatusCode.OK));
                }
            });
        }

        /// <summary>
        /// Update or add product relations
        /// </summary>
        [HttpPatch]
        [Route("{productGuid:guid}/related-products")]
        public IHttpActionResult UpsertRelation([FromUri] Guid productGuid, [FromBody] UpsertProductRelationRequest multiRequest)
        {
            // Creates the listed relations from this product, optionally in both directions. A
            // missing or forbidden related product gives a per-entry result instead of failing the
            // whole request.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // The source product must exist, pass AssertAccess and use an existing relation
                // type; failures at this stage end the whole request.
                var product = ProductRepository.SingleOrDefault(p => p.Guid == productGuid) ?? throw new NotFoundException(string.Format("The Product with Guid {0} does not exist in the database.", productGuid));

                AssertAccess(product);

                var relationType = ProductRelationTypeRepository.SingleOrDefault(p => multiRequest.RelationType == p.Guid) ?? throw new NotFoundException(string.Format("The ProductRelationType with Guid {0} does not exist in the database.", multiRequest.RelationType));
                // ToList runs every per-relation transaction while the response object is built,
                // before Json serializes it.
                var response = new UpsertProductRelationResponse
                {
                    Relations = multiRequest.Relations.Select(relation =>
                    {
                        // Each related product gets its own transaction. Returning before Complete
                        // disposes the scope without completing it, which rolls back that entry
                        // only.
                        using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required))
                        {
                            var otherProduct = ProductRepository.SingleOrDefault(p => p.Guid == relation.RelatedProductGuid);
                            if (otherProduct == null)
                            {
                                return OperationResponseMapper.MapTo(relation.RelatedProductGuid, string.Format("The Product with Guid {0} does not exist in the database.", relation.RelatedProductGuid), HttpStatusCode.NotFound);
                            }

                            try
                            {
                                // Only UnauthorizedException becomes a Forbidden entry; any other
                                // exception leaves the lambda.
                                AssertAccess(otherProduct);
                            }
                            catch (UnauthorizedException ex)
                            {
                                return OperationResponseMapper.MapTo(relation.RelatedProductGuid, ex.Message, HttpStatusCode.Forbidden);
                            }

                            var wasCreated = CreateRelation(product, otherProduct, relationType);

                            var wasCreatedInverse = false;
                            if (multiRequest.TwoWay)
                            {
                                // The inverse relation uses the same relation type and points from
                                // otherProduct back to product.
                                wasCreatedInverse = CreateRelation(otherProduct, product, relationType);
                            }

                            this.SaveProductPipeline.Execute(product);
                            this.SaveProductPipeline.Execute(otherProduct);

                            // Reached only after both relations and both saves have succeeded.
                            scope.Complete();

                            var modified = "The product relation " + (wasCreated ? "was created" : "already exists");
                            // For a two-way request this produces, for example, "The product
                            // relation was created and the inverse relation already exists". For
                            // one-way requests the inverse part is null, and Compact is applied to
                            // the pair before joining.
                            var modifiedInverse = multiRequest.TwoWay ? "the inverse relation " + (wasCreatedInverse ? "was created" : "already exists") : null;

                            // Created is reported even when every relation already existed.
                            return OperationResponseMapper.MapTo(relation.RelatedProductGuid,  string.Join(" and ", new[] { modified, modifiedInverse }.Compact()), HttpStatusCode.Created);
                        }
                    }).ToList()
                };
                return Json(response);
            });
        }

        /// <summary>
        /// Delete product relations
        /// </summary>
        [HttpDelete]
        [Route("{productGuid:guid}/related-products")]
        public IHttpActionResult DeleteRelation([FromUri] Guid productGuid, [FromBody] List<DeleteProductRelationRequest> request)
        {
            // One transaction covers every requested deletion. If any lookup or access check
            // throws, Complete is never reached, and disposing the scope rolls back all deletions
            // in the request.
            using (var transaction = new TransactionScope())
            {
                return TranslatingExceptionToHttpStatus(() =>
                {
                    var product = ProductRepository.SingleOrDefault(p => p.Guid == productGuid) ?? throw new NotFoundException(string.Format("The Product with Guid {0} does not exist in the database.", productGuid));

                    foreach (var deleteProductRelationRequest in request)
                    {
                        var otherProduct = ProductRepository.SingleOrDefault(p => p.Guid == deleteProductRelationRequest.RelatedProductGuid) ?? throw new NotFoundException(string.Format("The Product with Guid {0} does not exist in the database.", deleteProductRelationRequest.RelatedProductGuid));
                        // Both products must pass AssertAccess, and the source product is checked
                        // again for each entry.
                        AssertAccess(product);
                        AssertAccess(otherProduct);

                        ProductRelationType relationType =
                            ProductRelationTypeRepository.SingleOrDefault(p => deleteProductRelationRequest.RelationType == p.Guid) ?? throw new NotFoundException(string.Format("The ProductRelationType with Guid {0} does not exist in the database.", deleteProductRelationRequest.RelationType));

                        var productRelation = ProductRelationRepository.Select(relation => relation.Product == product && relation.RelatedProduct == otherProduct && relation.ProductRelationType == relationType).FirstOrDefault();
                        // A relation that does not exist is skipped without error, so repeating
                        // the request still succeeds.
                        if (productRelation != null)
                        {
                            ProductRelationRepository.Delete(productRelation);
                        }

                        // TwoWay also removes the relation that points back from otherProduct to
                        // product.
                        if (deleteProductRelationRequest.TwoWay)
                        {
                            var inverseProductRelation = ProductRelationRepository.Select(relation => relation.Product == otherProduct && relation.RelatedProduct == product && relation.ProductRelationType == relationType).FirstOrDefault();
                            if (inverseProductRelation != null)
                            {
                                ProductRelationRepository.Delete(inverseProductRelation);
                            }
                        }
                        SaveProductPipeline.Execute(product);
                        SaveProductPipeline.Execute(otherProduct);
                    }

                    // Reached only after every entry has succeeded; an empty list commits nothing
                    // and returns Ok.
                    transaction.Complete();

                    return Ok();
                });
            }
        }

        /// <summary>
        /// Get variant details
        /// </summary>
        [HttpGet]
        [Route("variants/{productGuid:guid}/{cultureCode}")]
        public IHttpActionResult VariantDetails([FromUri] Guid productGuid, [FromUri] string cultureCode)
        {
            // Builds the same projection as ProductDetails, but properties are queried with
            // IsVariant set, the meta type is always "productVariant", and no edit URL is added.
            return TranslatingExceptionToHttpStatus(() =>
            {
                var product = ProductBuiltInPropertiesQuery.Execute(
                new ProductBuiltInPropertiesQueryArgs
                {
                    CultureCode = cultureCode,
                    ProductGuid = productGuid
                });

                var productProperties = ProductPropertiesQuery.Execute(
                new ProductPropertiesQueryArgs
                {
                    CultureCode = cultureCode,
                    ProductGuid = productGuid,
                    Limit = int.MaxValue,
                    IsVariant = true
                });

                ExpandoObject projection = new ExpandoObject();

                var productDataMapper = new ProductDataMapper();
                // This overload of AddMeta takes no edit URL.
                projection = productDataMapper.AddMeta(projection, product, "productVariant");

                projection = new ProductDataMapper()
                             .AddBuiltInProperties(projection, product);

                projection = new EntityDataMapper().AddProperties(projection, productProperties.Items);

                return Json(projection, ViewHelpers.CamelCase);
            }
            );
        }

        /// <summary>
        /// Create variants
        /// </summary>
        [HttpPost]
        [Route("{productGuid:guid}/variants")]
        public IHttpActionResult CreateVariant([FromUri] Guid productGuid, [FromBody] CreateVariantRequest variant)
        {
            return TranslatingExceptionToHttpStatus(() =>
            {
                // The route GUID overwrites any ProductGuid sent in the body, so the variant is
                // created under the product named in the URL.
                variant.ProductGuid = productGuid;
                var result = ProductCreator.CreateVariant(variant);
                // Validated with an empty culture code, as in CreateProduct; messages are joined
                // the same way but trimmed, so {VariantSku: [a]} gives "a".
                var validationErrors = ValidateBuiltInProperties(result, "");
                if (validationErrors.Any())
                {
                    var errors = "";
                    foreach (var error in validationErrors)
                    {
                        errors += string.Join(",", error.Value) + " ";
                    }
                    throw new ValidationException(errors.Trim());
                }
                SaveProductPipeline.Execute(result);

                var response = new CreateVariantResponse()
                {
                    Guid = result.Guid,
                    Name = result.Name,
                    VariantSku = result.VariantSku
                };
                return Json(response);
            });
        }

        /// <summary>
        /// Get variants for product
        /// </summary>
        [HttpGet]
        [Route("{productGuid:guid}/variants/{cultureCode}")]
        public async Task<IHttpActionResult> GetVariants([FromUri] Guid productGuid, [FromUri] string cultureCode, int? limit = 30, int? startAt = null, string sort = "")
        {
            // Lists one page of variants for the given product, with the same default paging as
            // GetProducts.
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var product = ProductRepository.SingleOrDefault(x => x.Guid == productGuid);

                // Access is refused only when the product sits in some category and
                // CanAccessProduct fails, matching AssertAccess's skip for products without
                // categories.
                if (!SecurityService.CanAccessProduct(product) && product.CategoryProductRelations.Any())
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to access product: " + product.Name);
                }

                // The query is driven by ProductGuid with IncludeVariants set; unlike GetProducts,
                // it receives no ProductCatalogGuids.
                var productsBuiltInPropertiesQueryResult = ProductsQuery.Execute(new ProductsBuiltInPropertiesQueryArgs
                {
                    CultureCode = cultureCode,
                    ProductGuid = productGuid,
                    Limit = limit.GetValueOrDefault(30),
                    StartAtIndex = startAt.GetValueOrDefault(),
                    Sort = sort,
                    IncludeVariants = true
                });

                // Same page-scoped property fetch as GetProducts, with IsVariant also set.
                var productsPropertiesQueryResult = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs
                {
                    ProductGuids = productsBuiltInPropertiesQueryResult.Items.Select(x => x.Guid).ToList(),
                    CultureCode = cultureCode,
                    Limit = int.MaxValue,
                    Sort = sort,
                    IsVariant = true
                });

                var productData = new List<dynamic>();

                // The loop variable is product2 so it does not clash with the parent product
                // loaded above; each projection is typed "productVariant".
                foreach (var product2 in productsBuiltInPropertiesQueryResult.Items)
                {
                    ExpandoObject projection = new ExpandoObject();

                    var productDataMapper = new ProductDataMapper();
                    projection = productDataMapper.AddMeta(projection, product2, "productVariant");
                    projection = productDataMapper.AddBuiltInProperties(projection, product2);

                    //Dynamic Product properties
                    var productUserDefinedProperties = productsPropertiesQueryResult.Items.Where(x => x.Guid == product2.Guid);
                    projection = productDataMapper.AddProperties(projection, productUserDefinedProperties);

                    productData.Add(projection);
                }

                // pricing
                if (productsBuiltInPropertiesQueryResult.Items.Any())
                {
                    // Prices are added as in GetProducts, keyed by price group name.
                    AddPrices(productData, productsBuiltInPropertiesQueryResult.Items.Select(x => x.Guid).ToList());
                }

                var response = await Json(productData, ViewHelpers.CamelCase).ExecuteAsync(default(System.Threading.CancellationToken));
                // X-total-count reports the query's total count, not the size of this page.
                response.Headers.Add("X-total-count", productsBuiltInPropertiesQueryResult.TotalCount.ToString());
                return new ResponseMessageResult(response);
            });
        }
    }
}
