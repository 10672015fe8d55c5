/*
 * Serves authenticated HTTP endpoints for product catalogs: listing a catalog's categories, price
 * groups and the catalog definitions, reading a catalog's editable properties, and creating,
 * patching and deleting catalogs. Read endpoints first pass through LoadAndAuthorizeCatalog, which
 * turns a missing, deleted or forbidden catalog into exceptions that each action maps to 404 or
 * 403. A PATCH runs in a fixed order: permission checks, sort handling, built-in fields, built-in
 * validation, user-defined fields, then a save through the store's pipeline. Most collaborators
 * are resolved from ObjectFactory each time their property is read; the security service, catalog
 * repository and built-in properties query can be replaced through setters.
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
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using System.Web.Http.Results;
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Extensions;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using Definition = ZenvaLix.EntitiesV2.Definition;
using ValidationException = ZenvaLix.Exceptions.ValidationException;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    /// <summary>
    /// Every action requires an authenticated user and runs in that user's culture; routes are
    /// relative to zenvalixapi/v2/catalogs.
    /// </summary>
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("zenvalixapi/v2/catalogs")]
    public class CatalogController : ApiController
    {
        readonly Guid definitionGuid = new Guid("13bc5d9d-e201-4760-8ca4-2f30dfd1e422");
        /// <summary>
        /// Backing field for ProductCatalogPropertiesQuery; it is filled either by the setter or by
        /// the first read of that property.
        /// </summary>
        private IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult> _productCatelogPropertiesQuery;
        private IRepository<ProductCatalog> _productCatalogRepository;
        private ISecurityService _securityService;

        /// <summary>
        /// Each read of a pipeline property creates a fresh pipeline by name, so no pipeline state
        /// carries over between calls.
        /// </summary>
        public IPipeline<ProductCatalog> DeleteProductCatalogPipeline { get { return PipelineFactory.Create<ProductCatalog>("DeleteProductCatalog"); } }
        public IPipeline<ProductCatalogGroup> SaveProductCatalogGroup { get { return PipelineFactory.Create<ProductCatalogGroup>("SaveProductCatalogGroup"); } }
        public IPipeline<ProductCatalog> SaveProductCatalogPipeline { get { return PipelineFactory.Create<ProductCatalog>("SaveProductCatalog"); } }
        public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery { get { return ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>(); } }
        /// <summary>
        /// Returns the injected service when one was set; otherwise it resolves a new one on every
        /// read without storing it.
        /// </summary>
        public ISecurityService SecurityService { get { return _securityService ?? ObjectFactory.Instance.Resolve<ISecurityService>(); } set { _securityService = value; } }
        /// <summary>
        /// Same pattern as SecurityService: a set value wins, otherwise the repository is resolved
        /// per read and not kept.
        /// </summary>
        public IRepository<ProductCatalog> ProductCatalogRepository { get { return _productCatalogRepository ?? ObjectFactory.Instance.Resolve<IRepository<ProductCatalog>>(); } set { _productCatalogRepository = value; } }
        public IRepository<EntityProperty> EntityPropertyRepository { get { return ObjectFactory.Instance.Resolve<IRepository<EntityProperty>>(); } }
        public IRepository<Definition> DefinitionRepository { get { return ObjectFactory.Instance.Resolve<IRepository<Definition>>(); } }
        public IRepository<PriceGroup> PriceGroupRepository { get { return ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>(); } }

        /// <summary>
        /// SortProductCatalogs and CatalogSorter resolve the same interface; the actions in this
        /// class call SortProductCatalogs.
        /// </summary>
        public ISortProductCatalogs SortProductCatalogs { get { return ObjectFactory.Instance.Resolve<ISortProductCatalogs>(); } }

        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> ProductCatalogDefinitionsQuery { get { return ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>(); } }
        public IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult> PriceGroupsQuery { get { return ObjectFactory.Instance.Resolve<IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult>>(); } }

        public IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult> ProductCatalogPropertiesQuery
        {
            // Unlike the properties above, the resolved query is stored, so later reads in this
            // controller instance reuse it.
            get { return _productCatelogPropertiesQuery ?? (_productCatelogPropertiesQuery = ObjectFactory.Instance.Resolve<IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult>>()); }
            set { _productCatelogPropertiesQuery = value; }
        }

        public IUserService UserService { get { return ObjectFactory.Instance.Resolve<IUserService>(); } }
        public ISortProductCatalogs CatalogSorter { get { return ObjectFactory.Instance.Resolve<ISortProductCatalogs>(); } }
        public IDynamicPropertiesService DynamicPropertiesService { get { return ObjectFactory.Instance.Resolve<IDynamicPropertiesService>(); } }

        public IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult> OptionsAndSelectedValuesQuery { get { return ObjectFactory.Instance.Resolve<IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult>>(); } }
        public AbstractValidator<ProductCatalog> CatalogValidator { get { return ObjectFactory.Instance.Resolve<AbstractValidator<ProductCatalog>>(); } }
        public AbstractValidator<ProductCatalogDescription> CatalogDescriptionsValidator { get { return ObjectFactory.Instance.Resolve<AbstractValidator<ProductCatalogDescription>>(); } }

        /// <summary>
        ///     Get all categories of a specified catalog.
        /// </summary>
        /// <param name="catalogGuid">Indicates the GUID of the catalog</param>
        /// <param name="limit">Limit of the categories returned. Must be between 1 and int.MaxValue. Default value is 30.</param>
        /// <param name="startAt">Start from at which row in the list. 0 is default</param>
        /// <returns>Json object containing list of <see cref="GetCategoriesResponse"/></returns>
        /// <example>/zenvalixapi/v2/catalogs/{catalogGuid}/categories?limit=10&startAt=2</example>
        [HttpGet]
        [Route("{catalogGuid:guid}/categories")]
        public async Task<IHttpActionResult> GetCategories([FromUri]Guid catalogGuid, [FromUri]int? limit=30, [FromUri] int? startAt = null)
        {
            // ArgumentNullException, NotFoundException and UnauthorizedException become 400, 404
            // and 403; any other exception leaves the action uncaught.
            try
            {
                // The culture comes from the current user, not the URL, so category display names
                // follow the user's culture.
                var cultureCode = UserService.GetCurrentUserCulture().ToString();
                CategoriesQueryResult categories;
                // Loading and authorizing the catalog and running the category query share one
                // transaction scope.
                using (var scope = new TransactionScope())
                {
                    var productCatalog = LoadAndAuthorizeCatalog(catalogGuid);
                    // Paging defaults: a null limit becomes 30 and a null startAt becomes 0; for
                    // limit=10&startAt=2 the query receives Limit 10 and StartIndex 2.
                    categories =
                        CategoriesQuery.Execute(new CategoriesQueryArgs()
                        {
                            CultureCode = cultureCode,
                            ProductCatalogId = productCatalog.ProductCatalogId,
                            Limit = limit.GetValueOrDefault(30),
                            StartIndex = startAt.HasValue ? startAt.GetValueOrDefault() : 0
                        });

                    // Complete marks the scope as successful; without it the scope would roll back
                    // when it is disposed.
                    scope.Complete();
                }

                // Each category is flattened to the response shape and tagged with the product
                // category node type so clients can tell it from a catalog.
                var result = Json(categories.Items.Select(item => new GetCategoriesResponse()
                {
                    Guid = item.Guid,
                    Name = item.DisplayName,
                    SortOrder = item.SortOrder,
                    HasChildren = item.HasChildren,
                    NodeType = Constants.NodeType.ProductCategory
                }));

                // The JSON result is executed here to obtain the HttpResponseMessage, because a
                // header can only be added to the built message; the default token cannot be
                // cancelled.
                var r = await result.ExecuteAsync(new System.Threading.CancellationToken());
                // X-total-count carries the full number of categories, independent of limit and
                // startAt, so clients can page through them.
                r.Headers.Add("X-total-count", categories.TotalCount.ToString());

                return new ResponseMessageResult(r);

            }
            catch (ArgumentNullException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
            catch (NotFoundException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, ex.Message));
            }
        }

        /// <summary>
        ///     Get all products of a specified catalog.
        /// </summary>
        /// <param name="catalogGuid">Indicates the GUID of the catalog</param>
        /// <param name="cultureCode">Culture code</param>
        /// <param name="limit">Limit of the products returned. Default value is 30.</param>
        /// <param name="startAt">Start from at which row in the list. 0 is default</param>
        /// <returns>An empty Json array</returns>
        /// <example>/zenvalixapi/v2/catalogs/{catalogGuid}/products?limit=10&startAt=2</example>
        [HttpGet]
        [Route("{catalogGuid:guid}/products/{cultureCode}")]
        public async Task<IHttpActionResult> GetProducts([FromUri]Guid catalogGuid, [FromUri]string cultureCode, [FromUri]int? limit = 30, [FromUri] int? startAt = null)
        {
            return Json(new string[] { });
        }

        [HttpGet]
        [Route("{catalogGuid:guid}/{cultureCode}")]
        public IHttpActionResult ProductCatalogDetails([FromUri]Guid catalogGuid, [FromUri]string cultureCode)
        {
            // The same three exception types are mapped to 400, 404 and 403 as in GetCategories.
            try
            {
                // Called only for its checks; the loaded catalog is discarded and the query below
                // looks the catalog up again by GUID and culture.
                LoadAndAuthorizeCatalog(catalogGuid);

                var query = new ProductCatalogBuiltInPropertiesQueryArgs
                {
                    ProductCatalogGuid = catalogGuid,
                    CultureCode = cultureCode
                };
                var productCatalogBuiltInPropertiesQueryResult = ProductCatalogPropertiesQuery.Execute(query);

                // A null query result is reported as 404 with the same message
                // LoadAndAuthorizeCatalog uses.
                if (productCatalogBuiltInPropertiesQueryResult == null)
                {
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, string.Format("Product catalog with GUID {0} not found or has been deleted.", catalogGuid)));
                }

                // Builds the fixed set of built-in editable properties as a dynamic object that
                // user-defined properties are added to next.
                var productCatalogDetails = GetBuiltInProperties(productCatalogBuiltInPropertiesQueryResult, catalogGuid);

                // User-defined properties come from the catalog's definition, so a catalog without
                // one returns only built-in properties.
                if (productCatalogBuiltInPropertiesQueryResult.Definition != null)
                    AddUserDefinedProperties(productCatalogDetails, cultureCode, catalogGuid);

                // Serialized with camel-case settings, so property names reach the client in camel
                // case.
                return Json(productCatalogDetails, Helpers.ViewHelpers.CamelCase);
            }
            catch (ArgumentNullException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
            catch (NotFoundException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, ex.Message));
            }
        }

       [HttpDelete, Route("{catalogGuid:guid}")]
        public IHttpActionResult DeleteCatalog([FromUri]Guid catalogGuid)
        {
            // Deleted catalogs are not filtered out here, so an already deleted catalog can be
            // found again.
            var catalog = ProductCatalogRepository.SingleOrDefault(x => x.Guid == catalogGuid);

            if (catalog == null)
            {
                // A catalog that is not found is answered with status 500 here, unlike the 404
                // used by the other actions.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, string.Format("Product catalog with GUID {0} not found", catalogGuid)));
            }

            // Delete permission is checked against the store that owns the catalog, not against
            // the catalog itself.
            if (!SecurityService.CanDeleteProductCatalog(catalog.ProductCatalogGroup))
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, "Current user has no permission to delete a product catalog " + catalog.Name + " from store " + catalog.ProductCatalogGroup.Name));
            }

            // The delete pipeline does the actual removal; the action itself changes nothing on
            // the catalog.
            DeleteProductCatalogPipeline.Execute(catalog);

            return Ok();
        }

        /// <summary>
        ///     Updating a catalog using Patch (REST)
        /// </summary>
        /// <param name="request">If a field should not be changed then it should not be passed in the json request.</param>
        /// <param name="catalogGuid">Indicates the GUID of the catalog</param>
        /// <param name="cultureCode">Culture code, eg. "da-DK".</param>
        [HttpPatch, Route("{catalogGuid:guid}/{cultureCode}")]
        public IHttpActionResult Update([FromUri] Guid catalogGuid, [FromUri] string cultureCode, [FromBody] Dictionary<string, JToken> request)
        {
            try
            {
                // A blank culture code is reported as NotFoundException, so the client gets 404
                // rather than 400.
                if (string.IsNullOrWhiteSpace(cultureCode))
                {
                    throw new NotFoundException("Culture code must be given");
                }
                var requestProperties = request.Keys.ToArray();
                var catalog = ProductCatalogRepository.Select(x => x.Guid == catalogGuid).FirstOrDefault();

                // A deleted catalog is still found when the request carries a deleted field, which
                // is what allows a PATCH with deleted set to false to restore it.
                if (catalog == null || (catalog.Deleted && !request.ContainsKey("deleted")))
                    throw new NotFoundException(string.Format("Product catalog with GUID {0} not found or has been deleted.", catalogGuid));

                if (!SecurityService.UserCanAccess(catalog))
                    throw new UnauthorizedException("Current user is not allowed to access this catalog");

                // Delete permission is needed only when the deleted value actually changes;
                // resending the current value needs just access rights.
                if (request.ContainsKey("deleted")
                    && request["deleted"]["value"].ToObject<bool>() != catalog.Deleted
                    && !SecurityService.CanDeleteProductCatalog(catalog.ProductCatalogGroup))
                    throw new UnauthorizedException("Current user has no permission to delete a product catalog " + catalog.Name + " from store " + catalog.ProductCatalogGroup.Name);

                if (request.ContainsKey("sortOrder"))
                {
                    // Sort takes the new position and returns the catalog, which replaces the
                    // local reference before the remaining fields are applied.
                    catalog = SortProductCatalogs.Sort(catalog, request["sortOrder"].ToObject<int>());

                    //Dont need this, should not be updated.
                    request.Remove("sortOrder");
                    // These keys are removed as well, so the loop over user-defined properties
                    // does not treat them as definition fields.
                    request.Remove("parentCategoryGuid");
                    request.Remove("productCatalogGuid");
                }

                // Built-in fields are applied before validation so the validator sees the new
                // values.
                UpdateBuiltInProperties(catalog, request, cultureCode);

                // The returned dictionary maps property names to error messages and is also passed
                // on to collect user-defined property errors.
                var validationErrors = ValidateBuiltInProperties(catalog, cultureCode);


                // User-defined properties exist only for catalogs with a definition; without one,
                // the remaining request keys are left unused.
                if (catalog.Definition != null)
                    UpdateAndValidateUserDefinedProperties(cultureCode, request, catalog, validationErrors);

                // Keys are matched case-insensitively against the request's original field names;
                // for example, an error under Name matches a request field name.
                var intersect = validationErrors.Keys.Intersect(requestProperties, StringComparer.OrdinalIgnoreCase);

                // Errors for fields the client sent reject the whole request with 400 before
                // anything is saved.
                if (intersect.Any()) //throw on any of the properties on the request
                {
                    throw new DetailedValidationException(validationErrors);
                }

                // Errors remain only for fields the request did not touch; the changes are still
                // saved and those errors are returned with a success status.
                if (validationErrors.Any())
                {
                    // The catalog is saved through its store's pipeline in both branches; the
                    // branches differ only in the response body.
                    SaveProductCatalogGroup.Execute(catalog.ProductCatalogGroup);
                    return Json(validationErrors, Helpers.ViewHelpers.CamelCase);
                }

                SaveProductCatalogGroup.Execute(catalog.ProductCatalogGroup);
            }
            catch (DetailedValidationException ex)
            {
                // The error dictionary is written as the body of a 400 response so clients receive
                // the errors for each field.
                var result = new HttpResponseMessage(HttpStatusCode.BadRequest);
                // Camel-case settings make the body use the same property naming as the read
                // endpoints.
                var container = JsonConvert.SerializeObject(ex.Errors, Helpers.ViewHelpers.CamelCase);
                result.Content = new StringContent(container, Encoding.Default, "application/json");
                return new ResponseMessageResult(result);
            }
            catch (ValidationException ex)
            {
                // Raised, for example, when a multilingual user-defined property is updated
                // without a culture code.
                return new BadRequestErrorMessageResult(ex.Message, this);
            }
            catch (NotFoundException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, ex.Message));
            }

            // Reached only after the plain save path; both the validation-error branch and every
            // catch return earlier.
            return Ok();
        }

        [Route("")]
        [HttpPost]
        public IHttpActionResult CreateCatalog([FromBody]CreateCatalogRequest createCatalogRequest)
        {
            // Names of 60 characters or more are rejected, so the longest allowed name has 59
            // characters; a 60-character name gets a 400.
            if (createCatalogRequest.Name.Length >= 60)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, string.Format("Category name cannot be longer than 60 characters, currently {0}.", createCatalogRequest.Name.Length)));
            }

            // Only a non-deleted store matches; SingleOrDefault throws if two non-deleted stores
            // share the GUID.
            ProductCatalogGroup store = (from x in ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>().Select()
                                        where x.Guid == createCatalogRequest.StoreGuid && !x.Deleted
                                        select x).SingleOrDefault();

            if(store == null)
            {
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.NotFound,
                        string.Format("Store with GUID {0} not found.", createCatalogRequest.StoreGuid)));
            }

            // Name uniqueness is checked only among non-deleted catalogs of the same store, using
            // exact, case-sensitive equality.
            if (store.ProductCatalogs.Any(x => (x.Name == createCatalogRequest.Name && !x.Deleted)))
            {
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Catalog with name " + createCatalogRequest.Name + " already exists in store " + store.Name + "."));
            }

            // All checks run before any catalog is built, so a rejected request creates and sorts
            // nothing.
            if (!SecurityService.CanCreateProductCatalog(store))
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, "Permission to create catalog denied."));
            }
            
            // Any non-deleted price group counts; a catalog is only created when at least one
            // exists.
            if(!this.DefaultPriceGroupExists())
            {
                return ResponseMessage(
                    Request.CreateErrorResponse(HttpStatusCode.NotFound, "There is no price group configured. One must be created in order to create a catalog."));
            }

            // The factory supplies the default values for the new catalog in the given store.
            var newProductCatalog = this.GetNewCatalogWithDefaults(store, createCatalogRequest.Name);
            // Sorting is done before saving so the new catalog is stored with its requested
            // position.
            SortProductCatalogs.Sort(newProductCatalog, createCatalogRequest.SortOrder);

            SaveProductCatalogPipeline.Execute(newProductCatalog);

            // The response reports HasChildren as false because a new catalog has no categories
            // yet.
            return Json(this.GetCreateCatalogResponse(newProductCatalog));
        }

        [Route("pricegroups/{productCatalogGuid:guid}")]
        [HttpGet]
        public IHttpActionResult PriceGroups([FromUri] Guid productCatalogGuid)
        {
            try
            {
                // Access to the catalog is checked first; the price group query then looks it up
                // again by GUID.
                LoadAndAuthorizeCatalog(productCatalogGuid);

                var productCatalog = this.PriceGroupsQuery.Execute(
                    new PriceGroupsQueryArgs() { ProductCatalogGuid = productCatalogGuid });

                // A null query result is answered with 500 here, even though
                // LoadAndAuthorizeCatalog has already confirmed the catalog.
                if (productCatalog == null)
                {
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, string.Format("Product Catalog with GUID {0} not found or the current user has no permissions to access it.", productCatalogGuid)));
                }

                // Only the name and GUID of each price group reach the client.
                var result = productCatalog.Items.Select(x =>
                    new CatalogPriceGroup()
                    {
                        Name = x.Name,
                        Guid = x.Guid
                    });

                return Json(result);

            }
            catch (ArgumentNullException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
            catch (NotFoundException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, ex.Message));
            }
        }

        [Route("definitions")]
        [HttpGet]
        public IHttpActionResult ProductCatalogDefinitions()
        {

            // Definitions are filtered by the type name "Product Catalogs", which is the text the
            // query uses to pick catalog definitions.
            var items = ProductCatalogDefinitionsQuery.Execute(new DefinitionsForTypeQueryArgs() { Type="Product Catalogs" }).Items;

            var result = items.Select(x => new ProductCatalogDefinition()
            {
                Name = x.Name,
                Guid = x.Guid
            });

            return Json(result);
        }

        /// <summary>
        /// Shared guard for the read endpoints: it returns the catalog only when it exists, is not
        /// deleted and the current user may access it.
        /// </summary>
        protected virtual ProductCatalog LoadAndAuthorizeCatalog(Guid catalogGuid)
        {
            // An empty GUID throws ArgumentException before the repository is queried.
            if (catalogGuid == Guid.Empty) throw new ArgumentException(string.Format("invalid catalog guid {0}", catalogGuid));

            // SingleOrDefault throws if more than one non-deleted catalog has the GUID.
            var catalog = ProductCatalogRepository.Select(c => c.Guid == catalogGuid && !c.Deleted).SingleOrDefault();

            if (catalog == null)
                throw new NotFoundException(string.Format("Product catalog with GUID {0} not found or has been deleted.",
                    catalogGuid));

            // UnauthorizedException is what the calling actions turn into 403.
            if (!SecurityService.UserCanAccess(catalog))
                throw new UnauthorizedException("Current user is not allowed to access this catalog");

            return catalog;
        }

        /// <summary>
        /// Maps the query result into property descriptors that each carry a label, current value
        /// and a fixed GUID by which a client identifies the field.
        /// </summary>
        protected virtual dynamic GetBuiltInProperties(ProductCatalogBuiltInPropertiesQueryResult productCatalogBuiltInPropertiesQueryResult, Guid catalogGuid)
        {
            var productCatalogDetails = new CatalogDetails();

            // Meta carries audit data and node identity; its Definition stays null when the
            // catalog has no definition.
            productCatalogDetails.Meta = new MetaData()
            {
                CreatedBy = productCatalogBuiltInPropertiesQueryResult.CreatedBy,
                CreatedOn = productCatalogBuiltInPropertiesQueryResult.CreatedOn,
                ModifiedBy = productCatalogBuiltInPropertiesQueryResult.ModifiedBy,
                ModifiedOn = productCatalogBuiltInPropertiesQueryResult.ModifiedOn,
                Definition = productCatalogBuiltInPropertiesQueryResult.Definition == null ? null : new ZenvaLix.SystemHttp.Models.Definition()
                {
                    Name = productCatalogBuiltInPropertiesQueryResult.Definition.Name,
                    Guid = productCatalogBuiltInPropertiesQueryResult.Definition.Guid
                },
                NodeType = Constants.NodeType.ProductCatalog,
                EntityGuid = catalogGuid
            };


            // Options list every price group; Selected holds the GUIDs of the groups this catalog
            // allows.
            productCatalogDetails.AllowedPriceGroups = new MultiSelectProperty()
            {
                Label = "Allowed Price Groups",
                Options = productCatalogBuiltInPropertiesQueryResult.AllPriceGroups.Select(r => new Option()
                                                      {
                                                          Label = r.Name,
                                                          Guid = r.Guid
                                                      }).ToArray(),
                Selected = productCatalogBuiltInPropertiesQueryResult.AllowedPriceGroups.Select(r => r.Guid).ToArray(),
                Guid = Guid.Parse("e000c530-22c2-4be3-89cd-b75bbe861796")
            };

            // Uses the same options as the allowed groups, with exactly one selected GUID; this
            // line throws if the query result has no default price group.
            productCatalogDetails.DefaultPriceGroup = new SingleSelectProperty()
                {
                    Label = "Default Price Group",
                    Options = productCatalogBuiltInPropertiesQueryResult.AllPriceGroups.Select(r => new Option()
                        {
                            Label= r.Name,
                            Guid = r.Guid
                        }).ToArray(),
                    Selected = new[] { productCatalogBuiltInPropertiesQueryResult.DefaultPriceGroup.Guid },
                    Guid = Guid.Parse("5094ee83-23ac-4f7d-b55f-7f08292e9ed6")
                };

            productCatalogDetails.Name = new TextProperty()
            {
                Label = "Name",
                Placeholder = "Enter name",
                Validation = new Validation() { Required = true }, 
                Value = productCatalogBuiltInPropertiesQueryResult.Name, 
                Guid = new Guid("5d7da649-e8ba-422c-a445-37e0f4f15527")
            };

            // DisplayName is the only multilingual built-in field, matching
            // UpdateBuiltInProperties, which stores it per culture.
            productCatalogDetails.DisplayName = new TextProperty()
            {
                Label = "Display Name",
                Value = productCatalogBuiltInPropertiesQueryResult.DisplayName,
                Placeholder = "Enter a friendly display name",
                Validation = new Validation() { Required = true },
                Guid = new Guid("f2d8be17-7d1c-4213-86c9-27f59f2c633a"),
                Multilingual = true
            };

            productCatalogDetails.DisplayOnWebsite = new BooleanProperty()
            {
                Label = "Display on Website",
                Value = productCatalogBuiltInPropertiesQueryResult.DisplayOnWebsite,
                Guid = new Guid("5845ff57-83fc-42fc-950a-2b9f184b35e6")
            };

            productCatalogDetails.ShowPricesIncludingVAT = new BooleanProperty() 
            {
                Label = "Show Prices Including VAT",
                Value = productCatalogBuiltInPropertiesQueryResult.ShowPricesIncludingVAT, 
                Guid = new Guid("ceedeb56-e950-44a6-b0a2-1bfd70dc5c23")
            };

            // The definition descriptor is always present; its value and selection are filled only
            // when the catalog has a definition.
            productCatalogDetails.Definition = new DefinitionProperty()
                {
                    Guid = Guid.Parse("B2E32074-8C38-4159-8F8A-FF2151774603"), 
                    Editor = "DefinitionPicker", 
                    Label = "Definition", 
                    Placeholder = "Select definition",
                    Validation = new Validation() { Required = true }
                };

            if (productCatalogBuiltInPropertiesQueryResult.Definition != null)
            {
                productCatalogDetails.Definition.Value = productCatalogBuiltInPropertiesQueryResult.Definition.Name;
                productCatalogDetails.Definition.Selected = new[] { productCatalogBuiltInPropertiesQueryResult.Definition.Guid };
            }

            // AddUserDefinedProperties casts the result to IDictionary<string, object>, so this
            // conversion must yield a dictionary-backed dynamic object.
            return productCatalogDetails.ToDynamic();
        }

        /// <summary>
        /// Adds one entry per user-defined property to the details object, keyed by the property's
        /// display name.
        /// </summary>
        private void AddUserDefinedProperties(dynamic productCatalogDetails, string cultureCode, Guid catalogGuid)
        {
            // Writing through the dictionary lets property names chosen at runtime become members
            // of the dynamic response.
            IDictionary<string, object> catalogProperties = (IDictionary<string, object>)productCatalogDetails;

            IDynamicPropertiesService dynamicPropertiesService = this.DynamicPropertiesService;
            string type = "catalogs";
            Guid nodeGuid = catalogGuid;
            string propertiesCultureCode = cultureCode;
            Guid? optionalGuid = new Guid?();
            // int.MaxValue is passed as the last argument, with no optional GUID.
            foreach (var property in dynamicPropertiesService.GetDynamicPropertiesForType(type, nodeGuid, propertiesCultureCode, optionalGuid, int.MaxValue))
            {
                // The data type's own dynamic properties hold the editor name used to render the
                // field.
                var dataTypeProperties = DynamicPropertiesService.GetDynamicPropertiesForType("datatypes", property.DataTypeGuid, cultureCode);

                dynamic responseProperty = new ExpandoObject();

                // Single throws unless the data type has exactly one property displayed as
                // "Editor".
                responseProperty.Editor = dataTypeProperties.Single(x => x.DisplayName == "Editor").Value;
                responseProperty.Guid = property.DefinitionFieldGuid;
                responseProperty.Multilingual = property.Multilingual;
                responseProperty.Label = property.DisplayName;
                responseProperty.Description = property.Description;
                
                responseProperty.Validation = new 
                {
                    Required = property.Required,
                    Regex = property.ValidationExpression
                };

                // A later property with the same display name replaces an earlier entry in the
                // response.
                catalogProperties[property.DisplayName] = responseProperty;
                // Boolean editors get a real bool: only the exact string "True" yields true, so
                // "true" or "1" yield false.
                if (responseProperty.Editor == Constants.Editors.BooleanEditor)
                {
                    responseProperty.Value = (property.Value == "True");
                }
                else
                {
                    responseProperty.Value = property.Value;
                }

                var optionsAndSelectedValuesQuery = OptionsAndSelectedValuesQuery;
                var optionsAndSelectedValuesQueryArgs = new OptionsAndSelectedValuesQueryArgs()
                {
                    Editor = responseProperty.Editor,
                    Value = property.Value,
                    DataTypeGuid = property.DataTypeGuid
                };

                // The options query turns the editor, stored value and data type into selectable
                // options; null means the editor has none.
                var options = optionsAndSelectedValuesQuery.Execute(optionsAndSelectedValuesQueryArgs);
                if (options != null)
                {
                    // Options are localized values; Selected and the media preview fields are
                    // copied from the query as given.
                    responseProperty.Options = options.Options.Select(r => new Option
                                               {
                                                   Label = r.LocalizedValue,
                                                   Guid = r.Guid
                                               }).ToArray();
                    responseProperty.Selected = options.Selected.ToArray();
                    responseProperty.MediaName = options.PreviewMediaName;
                    responseProperty.MediaUrl = options.PreviewMediaUrl;
                }
            }
        }

        protected virtual bool DefaultPriceGroupExists()
        {
            // Only price groups not marked as deleted count.
            return ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>().Select(x => !x.Deleted).Any();
        }

        protected virtual ProductCatalog GetNewCatalogWithDefaults(ProductCatalogGroup store, string catalogName)
        {
            // Kept virtual so the creation of a new catalog can be replaced by overriding this
            // method.
            return new ProductCatalogFactory().NewWithDefaults(store, catalogName);
        }

        protected virtual CreateCatalogResponse GetCreateCatalogResponse(ProductCatalog catalog)
        {
            // A new catalog has no categories, so HasChildren is always false here.
            return new CreateCatalogResponse()
            {
                Name = catalog.Name,
                Guid = catalog.Guid,
                SortOrder = catalog.SortOrder,
                HasChildren = false
            };
        }

        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(ProductCatalog catalog, string cultureCode)
        {
            // Runs the resolved FluentValidation validator over the whole catalog, including its
            // descriptions in every culture.
            var validator = this.CatalogValidator;
            var result = validator.Validate(catalog);
            var validationErrors = new Dictionary<string, List<string>>();
            if (!result.IsValid)
            {
                foreach (var validationFailure in result.Errors)
                {
                    // Failures with CustomState come from catalog description validation and carry
                    // their culture and property name; this cast throws if some other type is
                    // stored there.
                    var errorCode = (CatalogDescriptionValidator.CustomState)validationFailure.CustomState;
                    if (errorCode != null)
                    {
                        // Description errors are kept only for the culture being edited; for
                        // example, a missing display name in "en-GB" is dropped while editing
                        // "da-DK".
                        if (errorCode.cultureCode == cultureCode)
                        {
                            // Description errors are grouped under the property name from the
                            // custom state rather than under the FluentValidation property path.
                            validationErrors.CollectForKey(errorCode.propertyName, validationFailure.ErrorMessage);
                        }
                    }
                    else
                    {
                        // Other failures are grouped under FluentValidation's property name, which
                        // is compared with the request keys in Update.
                        validationErrors.CollectForKey(validationFailure.PropertyName, validationFailure.ErrorMessage);
                    }
                }
            }
            return validationErrors;
        }

        /// <summary>
        /// Applies the known built-in fields from the request to the catalog; each field's payload
        /// holds either a value or a selected array.
        /// </summary>
        protected virtual void UpdateBuiltInProperties(ProductCatalog catalog, Dictionary<string, JToken> request, string cultureCode)
        {
            request.Consume("name", field => catalog.Name = field["value"].ToString());
            // The display name is set on the description for the requested culture; FindOrCreate
            // supplies a description when that culture has none yet.
            request.Consume("displayName", field =>
                                           catalog.ProductCatalogDescriptions.FindOrCreate(cultureCode, catalog).DisplayName = request["displayName"]["value"].ToString());
            request.Consume("displayOnWebsite", field => catalog.DisplayOnWebSite = field["value"].ToObject<bool>());
            request.Consume("showPricesIncludingVAT", field => catalog.ShowPricesIncludingVAT = field["value"].ToObject<bool>());
            request.Consume("allowedPriceGroups", field =>
            {
                // Each selected entry is parsed as a GUID; a malformed entry throws
                // FormatException.
                var priceGroupGuids = field["selected"].ToObject<JArray>().Select(token => new Guid(token.ToString()));
                // GUIDs that match no price group are skipped without error, so an unknown GUID
                // leaves the set of price groups unchanged.
                var priceGroups = this.PriceGroupRepository.Select(x => priceGroupGuids.Contains(x.Guid));
                foreach (var priceGroup in priceGroups)
                {
                    catalog.AddAllowedPriceGroup(priceGroup);
                }
            });
            request.Consume("defaultPriceGroup", field =>
            {
                // Only the first selected GUID is used; an empty selected array throws.
                var priceGroupGuid = new Guid(field["selected"][0].ToString());
                // Single throws when no price group has the GUID, so an unknown default price
                // group fails the whole request.
                var defaultPriceGroup = this.PriceGroupRepository.Select(x => x.Guid == priceGroupGuid).Single();
                catalog.DefaultPriceGroup = defaultPriceGroup;
            });

            // Same rule as the default price group: the first selected GUID must match exactly one
            // definition.
            request.Consume("definition", field => catalog.Definition = DefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single());

            // Setting this to true marks the catalog as deleted; Update has already checked delete
            // permission when the value changes.
            request.Consume("deleted", field => catalog.Deleted = field["value"].ToObject<bool>());
        }

        /// <summary>
        /// Applies each remaining request entry to a definition field of the catalog and saves it
        /// as an entity property, adding any validation errors to the shared dictionary.
        /// </summary>
        protected virtual void UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, JToken> data, ProductCatalog catalog, Dictionary<string, List<string>> validationErrors)
        {

            // Every remaining entry must carry a guid member; an entry without one fails when that
            // member is parsed.
            foreach (KeyValuePair<string, JToken> pair in data)
            {
                var name = pair.Key;

                var guid = new Guid(pair.Value["guid"].ToString());

                // A missing selected member becomes an empty array, so later code can treat every
                // field as having a list of selections.
                JArray selectedValues = pair.Value["selected"] != null ? pair.Value["selected"].ToObject<JArray>() : new JArray();

                // We don't use the value returned from the serializer, as dates are offset by their serialization offset (-/+ UTC): http://stackoverflow.com/questions/8916917/json-with-xmlserializer-serializes-datetime-with-utc-offset.
                var value = this.GetUnparsedValue(pair)["value"];
                // The field is looked up by GUID among the catalog definition's fields, not by the
                // request key.
                DefinitionField dataTypeDefinitionField = catalog.Definition.DefinitionFields.SingleOrDefault(df => df.Guid == guid);

                // Request entries whose GUID matches no field of the definition are skipped
                // without saving anything.
                if (dataTypeDefinitionField == null)
                    continue;

                // A field whose data type is not nullable must supply a value or at least one
                // selection.
                if (!dataTypeDefinitionField.DataType.Nullable && value == null && !selectedValues.Any())
                {
                    validationErrors.CollectForKey(name, "'" + name + "' must have a value");
                }

                // The format check runs only when the data type has an expression and regex
                // validation is turned on.
                if (!string.IsNullOrWhiteSpace(dataTypeDefinitionField.DataType.ValidationExpression))
                {
                    if (dataTypeDefinitionField.DataType.RegexValidationEnabled)
                    {
                        if (!Regex.IsMatch(value.ToString(), dataTypeDefinitionField.DataType.ValidationExpression))
                        {
                            validationErrors.CollectForKey(name, "'" + name + "' does not have a valid format");
                        }
                    }
                }

                // Because validationErrors also holds the built-in errors passed in, any error
                // recorded so far stops the loop here and nothing more is saved.
                if (validationErrors.Any())
                    throw new DetailedValidationException(validationErrors);


                // Multilingual fields are stored per culture; other fields are stored with a null
                // culture code so one value applies to all cultures.
                if (dataTypeDefinitionField.Multilingual)
                {
                    if (cultureCode == null)
                        throw new ValidationException("cultureCode must be given when updating multilingual properties");
                }
                else
                {
                    // The parameter itself is reassigned, so fields handled later in the loop also
                    // see a null culture code.
                    cultureCode = null;
                }

                // The lambda below reads this copy, which holds the culture code as it is at this
                // point in the loop.
                var c = cultureCode;
                
                // An existing value is identified by definition field, culture and catalog GUID,
                // so each field has at most one row per culture used.
                var propertyValue = this.EntityPropertyRepository.Select(cp => cp.DefinitionField.Guid == guid
                                                                                &&
                                                                                cp.CultureCode == c
                                                                                &&
                                                                                cp.EntityId == catalog.Guid)
                                                                                .FirstOrDefault();
                // A field with no stored value yet gets a new entity property bound to this
                // catalog, culture and field.
                if (propertyValue == null)
                {
                    propertyValue = new EntityProperty { EntityId = catalog.Guid, Guid = Guid.NewGuid(), CultureCode = cultureCode, DefinitionField = dataTypeDefinitionField };
                }

                // The stored text is computed from the raw value or from the selections, depending
                // on the editor.
                UpdatePropertyValue(value, selectedValues, propertyValue, dataTypeDefinitionField);

                EntityPropertyRepository.Save(propertyValue);
            }
        }

        /// <summary>
        /// Turns a request value or a list of selected GUIDs into the single string stored for an
        /// entity property.
        /// </summary>
        protected virtual void UpdatePropertyValue(JToken value, JArray selected, EntityProperty propertyValue, DefinitionField definitionField)
        {
            // With neither a value nor a selection the property is cleared to an empty string.
            if (value == null && selected == null)
            {
                propertyValue.Value = "";
                return;
            }

            // By default the selected tokens are stored as their own text.
            IEnumerable<string> selectedValuesAsStrings = selected != null ? (from token in selected select token.ToString()) : new string[] { };

            // The editor name is read from the data type and decides how selected GUIDs are
            // translated into stored text.
            string editor = definitionField.DataType.GetProperty("Editor").GetValue<string>();

            if (Constants.Editors.SelectorEditors.Contains(editor))
            {
                // Selector editors store the values of the data type's enum entries whose
                // lower-case GUID text appears in the selection.
                selectedValuesAsStrings = from e in definitionField.DataType.DataTypeEnums.Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())) select e.Value;
            }

            if (editor == Constants.Editors.DefinitionPickerEditor)
            {
                // The definition picker stores the names of the matching data types, taken in
                // type-name order.
                selectedValuesAsStrings = (from e in DataType.All().OrderBy(dt => dt.TypeName).ToList().Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())) select e.TypeName).ToList();
            }

            if (editor == Constants.Editors.DefinitionTypePickerEditor)
            {
                // The definition type picker stores the names of the matching data-type
                // definitions, in their sort order.
                selectedValuesAsStrings =
                  from def in Definition.Find(x => x.DefinitionType.DefinitionTypeId == Constants.Definitions.DataTypeDefinitionTypeId).OrderBy(x => x.SortOrder) 
                                        where selected.ToList().Contains(def.Guid.ToString().ToLower())
                  select def.Name;
            }

            // A non-null value wins over selections; otherwise the selections are joined with a
            // pipe, so enum values Red and Blue are stored as "Red|Blue".
            propertyValue.Value = value != null ? value.ToString() : string.Join(('|').ToString(), selectedValuesAsStrings);
        }

        /// <summary>
        /// Turns the token back into JSON text and parses it again, so the returned token is
        /// independent of the one in the request.
        /// </summary>
        protected virtual JToken GetUnparsedValue(KeyValuePair<string, JToken> pair)
        {
            // DateParseHandling.None keeps date-like strings as plain strings instead of turning
            // them into DateTime values.
            using (var reader = new StringReader(pair.Value.ToString()))
            using (var jsonReader = new JsonTextReader(reader) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.ReadFrom(jsonReader);
            }
        }
    }
}
