namespace ZenvaLix.SystemHttp.Controllers.v2
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Transactions;
    using System.Web.Http;
    using System.Web.Http.Results;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Attributes;
    using Catalog;
    using Catalog.Impl;
    using Catalog.Models;
    using EntitiesV2;
    using Exceptions;
    using Extensions;
    using FluentValidation;
    using Helpers;
    using ZenvaLix.Infrastructure;
    using Models;
    using ZenvaLix.Pipelines;
    using Security;
    using Security.Default;
    using Validators;
    using ValidationException = Exceptions.ValidationException;
    using Definition = EntitiesV2.Definition;

    /// <summary>
    /// Web API controller for reading and maintaining product catalogs.
    /// </summary>   
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/catalogs")]
    public class ZenvalixCatalogController : ZenvalixApiBaseController
    {
        /// <summary>
        /// Not read by any code in this controller.
        /// </summary>
        private readonly Guid definitionGuid = new Guid("13bc5d9d-e201-4760-8ca4-2f30dfd1e422");

        /// <summary>
        /// Gets the pipeline responsible for deleting a <see cref="EntitiesV2.ProductCatalog"/>. 
        /// </summary>
        /// <returns>
        /// The <see cref="IPipeline{T}">pipeline</see> responsible for deleting a <see cref="EntitiesV2.ProductCatalog"/>. 
        /// </returns>     
        public IPipeline<ProductCatalog> DeleteProductCatalogPipeline => PipelineFactory.Create<ProductCatalog>("DeleteProductCatalog");

        /// <summary>
        /// Gets the pipeline responsible for saving a <see cref="EntitiesV2.ProductCatalog"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="IPipeline{TProduct}">pipeline</see> responsible for saving a <see cref="EntitiesV2.ProductCatalog"/>. 
        /// </returns>
        public IPipeline<ProductCatalog> SaveProductCatalogPipeline => PipelineFactory.Create<ProductCatalog>("SaveProductCatalog");
        
        /// <summary>
        /// Gets the query object that is responsible for querying product categories.
        /// </summary>
        /// <returns>The query object that is responsible for querying product categories.</returns>
        public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>();
            }
        }

        private ISecurityService _securityService;

        /// <summary>
        /// Gets or sets the current security service.
        /// </summary>
        /// <value>
        /// The security service.
        /// </value>
        public ISecurityService SecurityService
        {
            get
            {
                // This is resolved again on every access unless a service was assigned, so a set
                // value, such as a test double, takes priority.
                return _securityService ?? ObjectFactory.Instance.Resolve<ISecurityService>();
            }

            set
            {
                _securityService = value;
            }
        }

        private IRepository<ProductCatalog> _productCatalogRepository;

        /// <summary>
        /// Gets or sets the Product Catalog repository.
        /// </summary>
        public IRepository<ProductCatalog> ProductCatalogRepository
        {
            get
            {
                // Same as SecurityService: an assigned repository takes priority over resolving
                // one per access.
                return _productCatalogRepository ?? ObjectFactory.Instance.Resolve<IRepository<ProductCatalog>>();
            }

            set
            {
                _productCatalogRepository = value;
            }
        }
        
        /// <summary>
        /// Gets the current entity property repository.
        /// </summary>
        public IRepository<EntityProperty> EntityPropertyRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<EntityProperty>>();
            }
        }

        /// <summary>
        /// Gets the current definition repository.
        /// </summary>
        public IRepository<Definition> DefinitionRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<Definition>>();
            }
        }

        /// <summary>
        /// Gets the current price group repository.
        /// </summary>
        public IRepository<PriceGroup> PriceGroupRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>();
            }
        }

        /// <summary>
        /// Gets the current sort product catalogs service.
        /// </summary>
        public ISortProductCatalogs SortProductCatalogs
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ISortProductCatalogs>();
            }
        }
        
        /// <summary>
        /// Gets the current product catalog definitions query service.
        /// </summary> 
        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> ProductCatalogDefinitionsQuery
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();
            }
        }

        /// <summary>
        /// Gets the current price group query service.
        /// </summary> 
        public IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult> PriceGroupsQuery
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult>>();
            }
        }

        private IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult>
               _productCatelogPropertiesQuery;
        /// <summary>
        /// Gets the current product catalog properties query service.
        /// </summary>
        public IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult>
               ProductCatalogPropertiesQuery
        {
            get
            {
                // Unlike the other services, this query is cached after the first resolve.
                return _productCatelogPropertiesQuery ?? (_productCatelogPropertiesQuery = ObjectFactory.Instance.Resolve<IQuery<
                           ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult>>());
            }

            set { _productCatelogPropertiesQuery = value; }
        }

        /// <summary>
        /// Gets a service for getting information about the current user.
        /// </summary>
        public IUserService UserService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IUserService>();
            }
        }

        /// <summary>
        /// Gets a service for handling catalog creation.
        /// </summary>
        public ICreateCatalog CatalogCreator
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ICreateCatalog>();
            }
        }

        /// <summary>
        /// Gets a service for getting dynamic properties of a catalog.
        /// </summary>
        public IDynamicPropertiesService DynamicPropertiesService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IDynamicPropertiesService>();
            }
        }

        /// <summary>
        /// Gets a query for getting all options for a given value.
        /// </summary>
        public IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult> OptionsAndSelectedValuesQuery
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult>>();
            }
        }

        /// <summary>
        /// Gets the current catalog validator.
        /// </summary> 
        public AbstractValidator<ProductCatalog> CatalogValidator
        {
            get
            {
                return ObjectFactory.Instance.Resolve<AbstractValidator<ProductCatalog>>();
            }
        }

        /// <summary>
        /// Gets the update entity property handler.
        /// </summary>
        public IUpdateEntityProperty UpdateEntityProperty
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IUpdateEntityProperty>();
            }
        }

        /// <summary>
        /// Gets product catalog details.
        /// </summary>
        /// <param name="catalogGuid">Product catalog GUID.</param>
        /// <param name="cultureCode">Culture code.</param>
        [HttpGet]
        [Route("{catalogGuid:guid}/{cultureCode}")]
        public IHttpActionResult ProductCatalogDetails([FromUri] Guid catalogGuid, [FromUri] string cultureCode)
        {
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
           {
               LoadAndAuthorizeCatalog(catalogGuid);

               var queryArgs = new ProductCatalogBuiltInPropertiesQueryArgs { ProductCatalogGuid = catalogGuid, CultureCode = cultureCode };
               var builtInProperties = ProductCatalogPropertiesQuery.Execute(queryArgs);

               // The access check above already gives a 404 for a missing or deleted catalog. This
               // covers the query itself finding nothing.
               if (builtInProperties == null)
               {
                   return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound,
                   string.Format("Product catalog with GUID {0} not found or has been deleted.", catalogGuid)));
               }

               var productCatalogDetails = GetBuiltInProperties(builtInProperties, catalogGuid);

               if (builtInProperties.Definition != null)
               {
                   // User-defined fields exist only through a definition. A catalog without one
                   // returns just the built-in properties.
                   AddUserDefinedProperties(productCatalogDetails, cultureCode, catalogGuid);
               }

               return Json(productCatalogDetails, ViewHelpers.CamelCase);
           });
        }

        /// <summary>
        /// Deletes the given product catalog (by GUID).
        /// </summary>
        /// <param name="catalogGuid">Guid of the product catalog to delete.</param>
        /// <returns>
        /// <see cref="HttpStatusCode.Unauthorized"/> (401) if not logged in.
        /// <see cref="HttpStatusCode.Forbidden"/> (403) if logged in, but not admin and not linked to the product.
        /// <see cref="HttpStatusCode.NotFound"/> (404) if catalog not found or has already been deleted.
        /// <see cref="HttpStatusCode.OK"/> (200) if the product catalog has been successfully deleted.
        /// </returns>
        [HttpDelete]
        [Route("{catalogGuid:guid}")]
        public IHttpActionResult DeleteCatalog([FromUri] Guid catalogGuid)
        {
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
            {
                var catalog = LoadAndAuthorizeCatalog(catalogGuid);
                // The access check runs first, so a deleted or forbidden catalog never reaches the
                // pipeline.
                DeleteProductCatalogPipeline.Execute(catalog);
                return Ok();
            });
        }

        /// <summary>
        /// Updates the given product catalog.
        /// </summary>
        /// <param name="catalogGuid">Guid of the product catalog to update.</param>
        /// <param name="cultureCode">Culture code.</param>
        /// <param name="request">JSON body of the request.</param>
        /// <returns>
        /// <see cref="HttpStatusCode.Unauthorized"/> (401) if not logged in.
        /// <see cref="HttpStatusCode.Forbidden"/> (403) if logged in, but not admin and not linked to the product.
        /// <see cref="HttpStatusCode.NotFound"/> (404) if the product catalog has already been deleted.
        /// <see cref="HttpStatusCode.OK"/> (200) if the product catalog has been successfully updated.
        /// <see cref="HttpStatusCode.BadRequest"/> (400) if the request couldn't be completed due to malformed body (like if the definition guid specified is not an <see cref="Definition"/> guid).
        /// <see cref="HttpStatusCode.UnprocessableEntity"/> (422) if the request couldn't be completed due to validation errors.
        /// </returns>
        [HttpPatch]
        [Route("{catalogGuid:guid}/{cultureCode}")]
        public IHttpActionResult UpdateCatalog([FromUri]Guid catalogGuid, [FromUri]string cultureCode, [FromBody]Dictionary<string, JToken> request)
        {
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
            {
                // A missing culture is reported as not found, because the culture is part of the
                // route.
                if (string.IsNullOrWhiteSpace(cultureCode))
                {
                    throw new NotFoundException("Culture code must be given");
                }

                // Snapshot the request keys before anything removes them. UpdateBuiltInProperties
                // and the sort step take keys out of the request, and the check before saving
                // needs the keys as the client sent them.
                var keys = request.Keys.ToArray();

                var productCatalog =
                    ProductCatalogRepository.Select(x => x.Guid == catalogGuid).FirstOrDefault();

                // A deleted catalog is still found when the request carries "deleted", so a PATCH
                // can undelete it; any other update to a deleted catalog is a 404.
                if (productCatalog == null || productCatalog.Deleted && !request.ContainsKey("deleted"))
                {
                    throw new NotFoundException(string.Format("Product catalog with GUID {0} not found or has been deleted.", catalogGuid));
                }

                if (!SecurityService.UserCanAccess(productCatalog))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog: " + productCatalog.Name + ".");
                }

                var modifiedProductCatalogs = new List<ProductCatalog>();

                // A sort request can move neighbouring catalogs too. Sort renumbers them in place,
                // and saving this catalog flushes them with it.
                if (request.ContainsKey("sortOrder"))
                {
                    productCatalog = SortProductCatalogs.Sort(productCatalog, request["sortOrder"].ToObject<int>());
                    // The sort step removes these keys so the user-defined property loop never
                    // gets them. Every key left in the request is later looked up as a definition
                    // field by its "guid".
                    request.Remove("sortOrder");
                    request.Remove("parentCategoryGuid");
                    request.Remove("productCatalogGuid");
                }

                // This consumes the built-in keys. After this step, only user-defined property
                // keys should remain in the request.
                UpdateBuiltInProperties(productCatalog, request, cultureCode);

                var validationErrors = ValidateBuiltInProperties(productCatalog, cultureCode);

                if (productCatalog.Definition != null)
                {
                    var properties = UpdateAndValidateUserDefinedProperties(cultureCode, request, productCatalog, validationErrors);
                    // Union followed by ToDictionary throws on a duplicate key. A property name
                    // reported by both the built-in and the user-defined validation would make
                    // this line throw.
                    validationErrors = validationErrors.Union(properties).ToDictionary(k => k.Key, v => v.Value);
                }

                // Only errors whose key matches a field the client sent (ignoring case) block the
                // save. Errors on fields the client did not send are returned as JSON after the
                // save, with a 200 status.
                if (keys.Intersect(validationErrors.Keys, StringComparer.OrdinalIgnoreCase).Any())
                {
                    throw new DetailedValidationException(validationErrors);
                }

                // Save the edited catalog; the siblings the sort moved are flushed with it.
                SaveProductCatalogPipeline.Execute(productCatalog);

                foreach (var modifiedCatalog in modifiedProductCatalogs)
                {
                    SaveProductCatalogPipeline.Execute(modifiedCatalog);
                }

                if (validationErrors.Any())
                {
                    return Json(validationErrors, ViewHelpers.CamelCase);
                }

                return Ok();
            });
        }

        /// <summary>
        /// Creates the given product catalog.
        /// </summary>
        /// <param name="createCatalogRequest">JSON body of the request.</param>
        /// <returns>
        /// <see cref="HttpStatusCode.Unauthorized"/> (401) if not logged in.
        /// <see cref="HttpStatusCode.Forbidden"/> (403) if logged in, but not admin and not linked to the product.
        /// <see cref="HttpStatusCode.OK"/> (200) if the product catalog has been successfully created.
        /// <see cref="HttpStatusCode.BadRequest"/> (400) if the request couldn't be completed due to malformed body (like if the definition guid specified is not an <see cref="Definition"/> guid).
        /// <see cref="HttpStatusCode.UnprocessableEntity"/> (422) if the request couldn't be completed due to validation errors.
        /// </returns>
        [Route("")]
        [HttpPost]
        public IHttpActionResult CreateCatalog([FromBody]Models.CreateCatalogRequest createCatalogRequest)
        {
            return TranslatingExceptionToHttpStatus(() =>
            {
                var productCatalog = CatalogCreator.CreateNewCatalog(new Catalog.Models.CreateCatalogRequest
                {
                    Name = createCatalogRequest.Name,
                    DefinitionGuid = createCatalogRequest.DefinitionGuid,
                    SortOrder = createCatalogRequest.SortOrder,
                    ProductCatalogGroupGuid = createCatalogRequest.StoreGuid
                });

                // A new catalog is validated against the culture-less key only, so per-culture
                // description errors are dropped here.
                var validationErrors = ValidateBuiltInProperties(productCatalog, string.Empty);

                if (validationErrors.Any())
                {
                    var message = string.Empty;
                    // The messages are flattened into one string. For example, { "Name":
                    // ["a","b"], "SortOrder": ["c"] } gives "a,b c ".
                    foreach (var validationError in validationErrors)
                    {
                        message += string.Join(",", validationError.Value) + " ";
                    }

                    throw new ValidationException(message);
                }

                // Sort before saving so the new catalog gets its position. Other catalogs the sort
                // moves are not saved by this action.
                SortProductCatalogs.Sort(productCatalog, createCatalogRequest.SortOrder);
                SaveProductCatalogPipeline.Execute(productCatalog);
                // Permission is assigned only after the save. A validation failure above leaves
                // neither a catalog nor a permission behind.
                SecurityService.AssignPermissionFor(productCatalog);

                return Json(new CreateCatalogResponse
                {
                    Guid = productCatalog.Guid,
                    Name = productCatalog.Name,                    
                    SortOrder = productCatalog.SortOrder,
                    HasChildren = false
                });
            });
        }

        /// <summary>
        /// Gets the product categories of the given product catalog for the current user's culture.
        /// </summary>
        /// <param name="catalogGuid">Product catalog GUID.</param>
        /// <param name="limit">The maximum number of items to return.</param>
        /// <param name="startAt">The index of the first item.</param>
        /// <returns>
        /// <see cref="HttpStatusCode.Unauthorized"/> (401) if not logged in.
        /// <see cref="HttpStatusCode.Forbidden"/> (403) if logged in, but not admin and not linked to the website.
        /// <see cref="HttpStatusCode.OK"/> (200) if the product catalogs have been successfully retrieved.
        /// </returns>
        [HttpGet]
        [Route("{catalogGuid:guid}/categories")]
        public async Task<IHttpActionResult> GetCategories([FromUri]Guid catalogGuid, [FromUri]int? limit = 30, [FromUri]int? startAt = null)
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var cultureCode = UserService.GetCurrentUserCulture().ToString();
                CategoriesQueryResult result;

                // Loading, the access check and the category query share one transaction. If any
                // of them throws, scope.Complete is skipped and the scope rolls back on dispose.
                using (var scope = new TransactionScope())
                {
                    var catalog = LoadAndAuthorizeCatalog(catalogGuid);

                    result = CategoriesQuery.Execute(new CategoriesQueryArgs
                    {
                        CultureCode = cultureCode,
                        ProductCatalogId = catalog.ProductCatalogId,
                        Limit = limit.GetValueOrDefault(30),
                        StartIndex = startAt.GetValueOrDefault()
                    });

                    scope.Complete();
                }

                // The JSON result is executed here so the total-count header can be added to the
                // real response message. The header lets clients page without a count call.
                var json = await Json(result.Items.Select(item => new GetCategoriesResponse
                {
                    Guid = item.Guid,
                    Name = item.DisplayName,
                    SortOrder = item.SortOrder,
                    HasChildren = item.HasChildren,
                    NodeType = "productCategory"
                })).ExecuteAsync(CancellationToken.None);

                json.Headers.Add("X-total-count", result.TotalCount.ToString());
                
                return new ResponseMessageResult(json);
            });
        }

        /// <summary>
        /// Gets a list of definitions assignable to product catalogs.
        /// </summary>
        /// <returns>A list of definitions assignable to product catalogs.</returns>
        [HttpGet]
        [Route("definitions")]
        public IHttpActionResult ProductCatalogDefinitions()
        {
            return TranslatingExceptionToHttpStatus(() =>
                {
                    // The type name must match the definition type's stored name exactly.
                    var items = ProductCatalogDefinitionsQuery.Execute(new DefinitionsForTypeQueryArgs { Type = "Product Catalogs" }).Items;
                    var definitions = items.Select(x => new Models.Definition { Name = x.Name, Guid = x.Guid });
                    return Json(definitions);
                }
            );
        }

        /// <summary>
        /// Loads the product catalog with the given GUID and checks that the current user may access it.
        /// </summary>
        /// <param name="catalogGuid">Product catalog GUID.</param>
        /// <returns>The product catalog.</returns>
        protected virtual ProductCatalog LoadAndAuthorizeCatalog(Guid catalogGuid)
        {
            // Guid.Empty is rejected before any lookup.
            if (catalogGuid == Guid.Empty)
            {
                throw new ArgumentException(string.Format("invalid catalog guid {0}", catalogGuid));
            }

            // SingleOrDefault throws if more than one non-deleted catalog has this GUID, instead
            // of picking one.
            var productCatalog = ProductCatalogRepository.Select(c => c.Guid == catalogGuid && !c.Deleted).SingleOrDefault();

            if (productCatalog == null)
            {
                throw new NotFoundException(string.Format("Product catalog with GUID {0} not found or has been deleted.", catalogGuid));
            }

            if (!SecurityService.UserCanAccess(productCatalog))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog " + productCatalog.Name + ".");
            }

            return productCatalog;
        }

        /// <summary>
        /// Builds the built-in properties of a product catalog.
        /// </summary>
        /// <param name="productCatalogBuiltInPropertiesQueryResult">Built-in properties of the product catalog.</param>
        /// <param name="catalogGuid">Product catalog guid.</param>
        /// <returns>Product catalog details.</returns>
        protected virtual dynamic GetBuiltInProperties(ProductCatalogBuiltInPropertiesQueryResult productCatalogBuiltInPropertiesQueryResult, Guid catalogGuid)
        {
            // The fixed GUIDs below identify each built-in field to the client. They must stay
            // stable across responses, because a client echoes them back.
            var builtInProperties = productCatalogBuiltInPropertiesQueryResult;

            var catalogDetails = new CatalogDetails
            {
                Meta = new MetaData
                {
                    CreatedBy = builtInProperties.CreatedBy,
                    CreatedOn = builtInProperties.CreatedOn,
                    ModifiedBy = builtInProperties.ModifiedBy,
                    ModifiedOn = builtInProperties.ModifiedOn,
                    Definition = builtInProperties.Definition == null
                        ? null
                        : new Models.Definition
                        {
                            Name = builtInProperties.Definition.Name,
                            Guid = builtInProperties.Definition.Guid
                        },
                    NodeType = "productCatalog",
                    EntityGuid = catalogGuid
                },
                AllowedPriceGroups = new MultiSelectProperty
                {
                    Label = "Allowed Price Groups",
                    Options = builtInProperties.AllPriceGroups.Select(r => new Option { Label = r.Name, Guid = r.Guid }).ToArray(),
                    Selected = builtInProperties.AllowedPriceGroups.Select(r => r.Guid).ToArray(),
                    Guid = Guid.Parse("e000c530-22c2-4be3-89cd-b75bbe861796")
                },
                DefaultPriceGroup = new SingleSelectProperty
                {
                    Label = "Default Price Group",
                    Options = builtInProperties.AllPriceGroups.Select(r => new Option { Label = r.Name, Guid = r.Guid }).ToArray(),
                    Selected = new[] { builtInProperties.DefaultPriceGroup.Guid },
                    Validation = new Validation { Required = true },
                    Guid = Guid.Parse("5094ee83-23ac-4f7d-b55f-7f08292e9ed6")
                },
                Name = new TextProperty
                {
                    Label = "Name",
                    Placeholder = "Enter name",
                    Validation = new Validation { Required = true },
                    Value = builtInProperties.Name,
                    Guid = new Guid("5d7da649-e8ba-422c-a445-37e0f4f15527")
                },
                DisplayName = new TextProperty
                {
                    Label = "Display Name",
                    Value = builtInProperties.DisplayName,
                    Placeholder = "Enter a friendly display name",
                    Validation = new Validation { Required = true },
                    Guid = new Guid("f2d8be17-7d1c-4213-86c9-27f59f2c633a"),
                    Multilingual = true
                },
                DisplayOnWebsite = new BooleanProperty
                {
                    Label = "Display on Website",
                    Value = builtInProperties.DisplayOnWebsite,
                    Guid = new Guid("5845ff57-83fc-42fc-950a-2b9f184b35e6")
                },
                ShowPricesIncludingVAT = new BooleanProperty
                {
                    Label = "Show Prices Including VAT",
                    Value = builtInProperties.ShowPricesIncludingVAT,
                    Guid = new Guid("ceedeb56-e950-44a6-b0a2-1bfd70dc5c23")
                }
            };

            // The definition entry is always present so the client can choose one. Value and
            // Selected are filled only when the catalog already has a definition.
            catalogDetails.Definition = new DefinitionProperty
            {
                Guid = Guid.Parse("B2E32074-8C38-4159-8F8A-FF2151774603"),
                Label = "Definition",
                Placeholder = "Select definition",
                Validation = new Validation { Required = true }
            };

            if (builtInProperties.Definition == null)
            {
                return catalogDetails.ToDynamic();
            }

            catalogDetails.Definition.Value = builtInProperties.Definition.Name;
            catalogDetails.Definition.Selected = new[] { builtInProperties.Definition.Guid };

            return catalogDetails.ToDynamic();
        }

        /// <summary>
        /// Adds the user defined properties to the product catalog details.
        /// </summary>
        /// <param name="productCatalogDetails">Product catalog details.</param>
        /// <param name="cultureCode">Culture code.</param>
        /// <param name="catalogGuid">Product catalog guid.</param>
        private void AddUserDefinedProperties(dynamic productCatalogDetails, string cultureCode, Guid catalogGuid)
        {
            var details = (IDictionary<string, object>)productCatalogDetails;

            var properties = DynamicPropertiesService.GetDynamicPropertiesForType("catalogs",
                catalogGuid,
                cultureCode, null, int.MaxValue);

            foreach (var property in properties)
            {
                var datatypeProperties =
                    DynamicPropertiesService.GetDynamicPropertiesForType("datatypes", property.DataTypeGuid, cultureCode, null, int.MaxValue);
                dynamic result = new ExpandoObject();

                // The data type must expose exactly one property named "Editor"; otherwise Single
                // throws and the whole request fails.
                result.Editor = datatypeProperties.Single(x => x.DisplayName == "Editor").Value;
                result.Guid = property.DefinitionFieldGuid;
                result.Multilingual = property.Multilingual;
                result.Label = property.DisplayName;
                result.Description = property.Description;
                result.Validation = new { required = property.Required, pattern = property.ValidationExpression };

                // Entries are keyed by display name. Two properties with the same display name
                // overwrite each other, and one could replace a built-in entry of the same name.
                details[property.DisplayName] = result;

                if (result.Editor == Constants.Editors.BooleanEditor)
                {
                    // Boolean values count as true only for the exact string "True". Any other
                    // text, or null, reads as false.
                    result.Value = property.Value == "True";
                }
                else
                {
                    result.Value = property.Value;
                }

                var query = OptionsAndSelectedValuesQuery;
                var options = query.Execute(new OptionsAndSelectedValuesQueryArgs
                {
                    Editor = (string)result.Editor,
                    Value = property.Value,
                    DataTypeGuid = property.DataTypeGuid
                });

                // Options are only attached when the query gives a result, so editors without
                // options get no Options or Selected members.
                if (options != null)
                {
                    result.Options = options.Options.Select(r => new Option
                    {
                        Label = r.LocalizedValue,
                        Guid = r.Guid
                    }).ToArray();

                    result.Selected = options.Selected.ToArray();
                    result.Name = options.PreviewMediaName;
                    result.Url = options.PreviewMediaUrl;
                }
            }
        }

        /// <summary>
        /// Validates built-in properties.
        /// </summary>
        /// <param name="catalog">Product catalog.</param>
        /// <param name="cultureCode">Culture code</param>
        /// <returns>Validation errors.</returns>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(ProductCatalog catalog, string cultureCode)
        {
            var validationResult = CatalogValidator.Validate(catalog);

            var validationErrors = new Dictionary<string, List<string>>();

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    // Errors with a custom state from CatalogDescriptionValidator belong to one
                    // culture. They are kept only when that culture matches the one being edited,
                    // and are filed under the state's property name. All other errors are filed
                    // under the validator's property name.
                    var state = (CatalogDescriptionValidator.CustomState)error.CustomState;
                    if (state != null)
                    {
                        if (state.cultureCode == cultureCode)
                        {
                            validationErrors.CollectForKey(state.propertyName, error.ErrorMessage);
                        }
                    }
                    else
                    {
                        validationErrors.CollectForKey(error.PropertyName, error.ErrorMessage);
                    }
                }
            }

            return validationErrors;
        }

        /// <summary>
        /// Updates built-in properties.
        /// </summary>
        /// <param name="catalog">Product catalog.</param>
        /// <param name="request">Request parameters to update.</param>
        /// <param name="cultureCode">Culture code.</param>
        protected virtual void UpdateBuiltInProperties(ProductCatalog catalog, Dictionary<string, JToken> request, string cultureCode)
        {
            request.Consume("name", field => catalog.Name = field["value"].ToString());
            // The display name is stored per culture. A description for the culture is created
            // when none exists yet.
            request.Consume("displayName", field => catalog.ProductCatalogDescriptions.FindOrCreate(cultureCode, catalog).DisplayName = request["displayName"]["value"].ToString());
            request.Consume("displayOnWebsite", field => catalog.DisplayOnWebSite = field["value"].ToObject<bool>());
            request.Consume("showPricesIncludingVAT", field => catalog.ShowPricesIncludingVAT = field["value"].ToObject<bool>());
            request.Consume("allowedPriceGroups", field =>
            {
                var value = field["value"];
                var allowedPriceGroups = value.ToObject<IEnumerable<JToken>>();
                if (allowedPriceGroups != null)
                {
                    var priceGroups = allowedPriceGroups.Select(priceGroup => priceGroup.ToObject<string> ()).ToList();
                    // A null "value" leaves the allowed groups unchanged.
                    catalog.SetAllowedPriceGroups(priceGroups);
                }
            });
            request.Consume("defaultPriceGroup", filed =>
            {
                var field = filed["value"];
                // Single throws when no price group has the given GUID. The request fails rather
                // than clearing the default.
                catalog.PriceGroup = PriceGroupRepository.Select(x => x.Guid == field["guid"].ToObject<Guid>()).Single();
            });
            // An unknown definition GUID makes Single throw.
            request.Consume("definition", field => catalog.Definition = DefinitionRepository.Select(x => x.Guid == field["guid"].ToObject<Guid>()).Single());
            // Consumed last, so the other built-in changes in the same request still apply when
            // the catalog is marked deleted or undeleted.
            request.Consume("deleted", field => catalog.Deleted = field["value"].ToObject<bool>());
        }

        /// <summary>
        /// Updates user defined properties and persists the result to database.
        /// </summary>
        /// <param name="cultureCode">Culture code.</param>
        /// <param name="data">Product catalog details.</param>
        /// <param name="catalog">Product catalog.</param>
        /// <param name="validationErrors">Validation errors occurred during the update.</param>
        /// <returns>Validation errors.</returns>
        protected virtual Dictionary<string, List<string>> UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, JToken> data, ProductCatalog catalog, Dictionary<string, List<string>> validationErrors)
        {
            foreach (var userProperty in data)
            {
                var propertyName = userProperty.Key;
                var guid = new Guid(userProperty.Value["guid"].ToString());
                // A field sent without "selected" is treated as having no selection. So a
                // non-nullable field with an empty value fails only when nothing is selected
                // either.
                var selected = userProperty.Value["selected"] != null ? userProperty.Value["selected"].ToObject<JArray>() : new JArray();
                var value = userProperty.GetUnparsedValue()["value"];
                var field =
                    catalog.Definition.GetDefinitionFields().OfType<EntitiesV2.DefinitionField>().Single(df => df.Guid == guid);

                if (field == null)
                {
                    continue;
                }

                if (!field.DataType.Nullable && (value == null || value.ToString() == ""))
                {
                    if (!selected.Any())
                    {
                        validationErrors.CollectForKey(propertyName, "'" + propertyName + "' must have a value");
                    }
                }

                if (!string.IsNullOrWhiteSpace(field.DataType.ValidationExpression) && field.DataType.RegexValidationEnabled)
                {
                    // The regex comes from the data type and is compiled on every request. The
                    // test runs against the value's string form.
                    var validationRegex = new Regex(field.DataType.ValidationExpression);
                    var isMatch = validationRegex.IsMatch(value.ToString());
                    if (!isMatch)
                    {
                        validationErrors.CollectForKey(propertyName, "'" + propertyName + "' does not have a valid format");
                    }
                }

                // The first error stops the loop. Fields already handled in earlier rounds stay
                // updated, and later fields are not touched. Errors passed in from the built-in
                // validation also stop it before any field is written.
                if (validationErrors.Any())
                {
                    return validationErrors; // don't update any fields if we already have errors
                }

                // Multilingual fields are stored per culture. Other fields are stored with a null
                // culture, so one value covers all cultures.
                var propertyCultureCode = cultureCode;

                if (field.Multilingual)
                {
                    if (cultureCode == null)
                    {
                        throw new ValidationException("cultureCode must be given when updating multilingual properties");
                    }
                }
                else
                {
                    propertyCultureCode = null;
                }

                UpdateEntityProperty.Update(new UpdateEntityPropertyArgs
                {
                    Selected = selected != null ? selected.Select(token => token.ToString()).ToList() : new List<string> { },
                    Value = value != null ? value.ToString() : null,
                    CultureCode = propertyCultureCode,
                    EntityGuid = catalog.Guid,
                    DefinitionFieldGuid = field.Guid
                });
            }

            return validationErrors;
        }

        /// <summary>
        /// Gets the price groups for the given product catalog.
        /// </summary>
        /// <param name="productCatalogGuid">Product catalog GUID.</param>
        /// <returns>List of price groups.</returns>
        [Route("pricegroups/{productCatalogGuid:guid}")]
        [HttpGet]
        public IHttpActionResult GetPriceGroups([FromUri]Guid productCatalogGuid)
        {
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() =>
            {
                LoadAndAuthorizeCatalog(productCatalogGuid);

                var queryArgs = new PriceGroupsQueryArgs { ProductCatalogGuid = productCatalogGuid };
                var productPriceGroups = PriceGroupsQuery.Execute(queryArgs);

                // A null result is reported as a server error, because the catalog was already
                // checked just above.
                if (productPriceGroups == null)
                {
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError,
                    string.Format("Product Catalog with GUID {0} not found or the current user has no permissions to access it.", productCatalogGuid)));
                }

                var response = productPriceGroups.Items.Select(x => new CatalogPriceGroup
                {
                    Name = x.Name,
                    Guid = x.Guid
                });

                return Json(response);
            });
        }

        /// <summary>
        /// Returns an empty list of products for the given catalog.
        /// </summary>
        /// <returns>An empty list.</returns>
        [HttpGet]
        [Route("{catalogGuid:guid}/products/{cultureCode}")]
        public async Task<IHttpActionResult> GetProducts([FromUri]Guid catalogGuid, [FromUri]string cultureCode, [FromUri]int? limit = 30, [FromUri]int? startAt = null)
        {
            // The parameters are ignored and the list is always empty.
            return Json(new string[] { });
        }
    }
}
