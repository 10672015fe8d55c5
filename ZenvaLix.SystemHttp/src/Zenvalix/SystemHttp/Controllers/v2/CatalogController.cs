/*
 * Serves the v2 catalogs HTTP API for product catalogs: listing a catalog's categories and price
 * groups, reading a catalog's details, and creating, updating, soft-deleting or restoring it. Read
 * actions first pass through LoadAndAuthorizeCatalog, which turns a missing or deleted catalog
 * into NotFoundException and a denied user into UnauthorizedException. Each action's catch blocks
 * map these to 404 and 403 responses. Details are built by GetBuiltInProperties and extended with
 * definition fields by AddUserDefinedProperties. Update applies the request in order: sort,
 * built-in fields, built-in validation, user-defined fields saved as EntityProperty rows, then the
 * save pipeline.
 */
using System;
using System.Collections.Generic;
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
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;
using Definition = ZenvaLix.EntitiesV2.Definition;
using ValidationException = ZenvaLix.Exceptions.ValidationException;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    /// <summary>
    /// Collaborators are exposed as properties resolved from ObjectFactory at the moment they are
    /// read, so most calls get a fresh resolution; only the properties with setters let a caller
    /// inject a replacement.
    /// </summary>
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/catalogs")]
    public class CatalogController : ApiController
    {
        private readonly Guid definitionGuid = new Guid("13bc5d9d-e201-4760-8ca4-2f30dfd1e422");
        private ISecurityService _securityService;
        private IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult> _productCatelogPropertiesQuery;

        public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery
            => ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>();

        public IPipeline<ProductCatalog> DeleteProductCatalogPipeline
            => PipelineFactory.Create<ProductCatalog>("DeleteProductCatalog");

        public ISecurityService SecurityService
        {
            // When no instance was injected the getter resolves again on every read and does not
            // keep the result, unlike ProductCatalogPropertiesQuery.
            get => _securityService ?? ObjectFactory.Instance.Resolve<ISecurityService>();
            set => _securityService = value;
        }

        private IRepository<ProductCatalog> _productCatalogRepository;

        public IRepository<ProductCatalog> ProductCatalogRepository
        {
            // Same injectable pattern as SecurityService: an assigned repository wins, otherwise a
            // new resolution happens on each read.
            get => _productCatalogRepository ?? ObjectFactory.Instance.Resolve<IRepository<ProductCatalog>>();
            set => _productCatalogRepository = value;
        }

        public IRepository<EntityProperty> EntityPropertyRepository => ObjectFactory.Instance.Resolve<IRepository<EntityProperty>>();
        public IRepository<Definition> DefinitionRepository => ObjectFactory.Instance.Resolve<IRepository<Definition>>();
        public IRepository<PriceGroup> PriceGroupRepository => ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>();
        /// <summary>
        /// Pipelines are created by name on every read, so two reads in one request yield two
        /// pipeline instances.
        /// </summary>
        public IPipeline<ProductCatalogGroup> SaveProductCatalogGroup => PipelineFactory.Create<ProductCatalogGroup>("SaveProductCatalogGroup");
        public IPipeline<ProductCatalog> SaveProductCatalogPipeline => PipelineFactory.Create<ProductCatalog>("SaveProductCatalog");

        public ISortProductCatalogs SortProductCatalogs => ObjectFactory.Instance.Resolve<ISortProductCatalogs>();
        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> ProductCatalogDefinitionsQuery => ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();

        public IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult> PriceGroupsQuery => ObjectFactory.Instance.Resolve<IQuery<PriceGroupsQueryArgs, PriceGroupsQueryResult>>();

        public IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult> ProductCatalogPropertiesQuery
        {
            // Resolves once and stores the result in the backing field, so later reads reuse the
            // same query instance.
            get => _productCatelogPropertiesQuery ?? (_productCatelogPropertiesQuery = ObjectFactory.Instance.Resolve<IQuery<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult>>());
            set => _productCatelogPropertiesQuery = value;
        }

        public IUserService UserService => ObjectFactory.Instance.Resolve<IUserService>();

        public ISortProductCatalogs CatalogSorter => ObjectFactory.Instance.Resolve<ISortProductCatalogs>();

        public ICreateCatalog CatalogCreator => ObjectFactory.Instance.Resolve<ICreateCatalog>();

        public IDynamicPropertiesService DynamicPropertiesService => ObjectFactory.Instance.Resolve<IDynamicPropertiesService>();

        public IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult> OptionsAndSelectedValuesQuery => ObjectFactory.Instance.Resolve<IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult>>();

        public AbstractValidator<ProductCatalog> CatalogValidator => ObjectFactory.Instance.Resolve<AbstractValidator<ProductCatalog>>();
        public AbstractValidator<ProductCatalogDescription> CatalogDescriptionsValidator => ObjectFactory.Instance.Resolve<AbstractValidator<ProductCatalogDescription>>();


        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <param name="catalogGuid">The catalog unique identifier.</param>
        /// <param name="limit">The limit.</param>
        /// <param name="startAt">The start at.</param>
        /// <returns>A list of categories</returns>
        [HttpGet]
        [Route("{catalogGuid:guid}/categories")]
        public async Task<IHttpActionResult> GetCategories([FromUri]Guid catalogGuid, [FromUri]int? limit = 30, [FromUri]int? startAt = null)
        {
            // Runs the catalog load, the authorization check and the category query inside one
            // TransactionScope. If either throws before tx.Complete, disposing the scope rolls the
            // work back and the exception falls into the catches below.
            try
            {
                // The culture comes from the current user, not from the route, so category names
                // are localized to that user.
                var cultureCode = UserService.GetCurrentUserCulture().ToString();

                CategoriesQueryResult result;
                using (var tx = new TransactionScope())
                {

                    var catalog = LoadAndAuthorizeCatalog(catalogGuid);


                    // Missing paging values fall back to a page of 30 starting at index 0; for
                    // example limit=10&startAt=20 asks for items 20 to 29.
                    result = CategoriesQuery.Execute(new CategoriesQueryArgs
                    {
                        CultureCode = cultureCode,
                        ProductCatalogId = catalog.ProductCatalogId,
                        Limit = limit ?? 30,
                        StartIndex = startAt ?? 0
                    });

                    tx.Complete();
                }

                

                // The Json result is executed here to obtain the HttpResponseMessage itself, which
                // is needed so a header can be added before returning it.
                var response = await Json(result.Items.Select((item) => new GetCategoriesResponse
                                                            {
                                                                Guid = item.Guid,
                                                                Name = item.DisplayName,
                                                                SortOrder = item.SortOrder,
                                                                HasChildren = item.HasChildren,
                                                                NodeType = "productCategory"
                                                            }))
                                                            .ExecuteAsync(new System.Threading.CancellationToken());

                // Carries the full count apart from the returned page, letting a client page
                // through with startAt.
                response.Headers.Add("X-total-count", result.TotalCount.ToString());

                return new ResponseMessageResult(response);

            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (NotFoundException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
        }

        [HttpGet]
        [Route("{catalogGuid:guid}/products/{cultureCode}")]
        public async Task<IHttpActionResult> GetProducts([FromUri]Guid catalogGuid, [FromUri]string cultureCode, [FromUri]int? limit = 30, [FromUri]int? startAt = null)
        {

            return Json(new string[] {});

        }

        [HttpGet]
        [Route("{catalogGuid:guid}/{cultureCode}")]
        public IHttpActionResult ProductCatalogDetails([FromUri] Guid catalogGuid, [FromUri]string cultureCode)
        {
            try
            {
                // Called only for its checks; it throws for a missing, deleted or inaccessible
                // catalog and the return value is not needed because the query below works from
                // the GUID.
                LoadAndAuthorizeCatalog(catalogGuid);

                var productCatalogBuiltInPropertiesQueryArgs = new ProductCatalogBuiltInPropertiesQueryArgs
                {
                    ProductCatalogGuid = catalogGuid,
                    CultureCode = cultureCode
                };

                var productCatalogBuiltInPropertiesQueryResult =
                    ProductCatalogPropertiesQuery.Execute(productCatalogBuiltInPropertiesQueryArgs);


                // A null result means the query found no catalog for this GUID and culture,
                // answered as 404 even though the authorization check above passed.
                if (productCatalogBuiltInPropertiesQueryResult == null)
                {
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, $"Product catalog with GUID {catalogGuid} not found or has been deleted."));
                }

                // Built-in fields come back as a dynamic object so that user-defined fields can be
                // added to it as extra keys before serialization.
                dynamic productCatalogDetails = GetBuiltInProperties(productCatalogBuiltInPropertiesQueryResult, catalogGuid);

                // Catalogs without a definition have no definition fields, so the dynamic-property
                // lookup is skipped.
                if (productCatalogBuiltInPropertiesQueryResult.Definition != null)
                {
                    AddUserDefinedProperties(productCatalogDetails, cultureCode, catalogGuid);
                }

                // Camel-case settings shape the JSON property names of both the built-in and the
                // user-defined entries.
                return Json(productCatalogDetails, ViewHelpers.CamelCase);
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (NotFoundException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
        }

        [HttpDelete]
        [Route("{catalogGuid:guid}")]
        public IHttpActionResult DeleteCatalog([FromUri]Guid catalogGuid)
        {
            // This lookup has no Deleted filter, so a catalog that is already soft-deleted is
            // still found and can be passed to the pipeline again.
            var catalog = ProductCatalogRepository.SingleOrDefault(x => x.Guid == catalogGuid);

            if (catalog == null)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, $"Product catalog with GUID {catalogGuid} not found"));
            }

            // authorize
            var canDelete = SecurityService.CanDeleteProductCatalog(catalog.ProductCatalogGroup);
            // Permission is checked against the catalog's store (ProductCatalogGroup), not against
            // the catalog alone.
            if (!canDelete)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, $"Current user has no permission to delete a product catalog {catalog.Name} from store {catalog.ProductCatalogGroup.Name}"));
            }

            // All removal work happens inside the DeleteProductCatalog pipeline; this action only
            // finds and authorizes.
            DeleteProductCatalogPipeline.Execute(catalog);

            return Ok();
        }

        [HttpPatch]
        [Route("{catalogGuid:guid}/{cultureCode}")]
        public IHttpActionResult Update([FromUri]Guid catalogGuid, [FromUri]string cultureCode, [FromBody]Dictionary<string, JToken> request)
        {
            // The body is a map from field key to a JSON object that holds the field's value, as
            // "value" or "selected", and for user-defined fields its "guid". Known built-in keys
            // are applied to the catalog. Each entry still in the map afterwards is treated as a
            // definition field.
            try
            {
                if (string.IsNullOrWhiteSpace(cultureCode))
                {
                    throw new NotFoundException("Culture code must be given");
                }

                // The keys are copied before any entry is removed below, so the check after
                // validation compares errors against everything the client originally sent.
                var keys = request.Keys.ToArray();

                // Unlike LoadAndAuthorizeCatalog, deleted catalogs are loaded too, so a request
                // carrying "deleted" can restore one.
                var catalog = ProductCatalogRepository.Select(x => x.Guid == catalogGuid).FirstOrDefault();

                // Allow restore catalog even if it is marked as deleted
                if (catalog == null || (catalog.Deleted && !request.ContainsKey("deleted")))
                {
                    throw new NotFoundException($"Product catalog with GUID {catalogGuid} not found or has been deleted.");
                }

                if (!SecurityService.UserCanAccess(catalog))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog: " + catalog.Name + ".");
                }

                // Any request that touches "deleted", whether deleting or restoring, needs delete
                // rights on the catalog's store in addition to plain access.
                if (request.ContainsKey("deleted") && !SecurityService.CanDeleteProductCatalog(catalog.ProductCatalogGroup))
                {
                    throw new UnauthorizedException($"Current user has no permission to delete a product catalog {catalog.Name} from store {catalog.ProductCatalogGroup.Name}");
                }


                // Holds sibling catalogs whose sort order shifted; they are saved after the main
                // catalog.
                var updatedCatalogs = new List<ProductCatalog> ();
                
                // Sorting returns the repositioned catalog plus every other catalog whose order
                // changed, and the local catalog variable is replaced with the sorted instance.
                if (request.ContainsKey("sortOrder"))
                {
                    SortProductCatalogsResult sortResult = SortProductCatalogs.Sort(catalog, request["sortOrder"].ToObject<int>());
                    catalog = sortResult.ProductCatalog;
                    updatedCatalogs = sortResult.ModifiedProductCatalogs.ToList();

                    // we dont want to double save, the pipeline should take care of this
                    request.Remove("sortOrder");
                    // Each entry left in the request is later handled as a user-defined field, so
                    // these keys are removed to keep them out of that step.
                    request.Remove("parentCategoryGuid");
                    request.Remove("productCatalogGuid");
                }

                // Applies only the known built-in keys; entries it does not handle stay in the
                // request for the user-defined step.
                UpdateBuiltInProperties(catalog, request, cultureCode);


                // Validation runs after the changes are applied, so it checks the catalog as it
                // would be saved.
                var validationErrors = ValidateBuiltInProperties(catalog, cultureCode);

                if (catalog.Definition != null)
                {
                    var userDefinedPropertiesValidationErrors =
                        UpdateAndValidateUserDefinedProperties(cultureCode, request, catalog,
                            validationErrors);

                    // UpdateAndValidateUserDefinedProperties adds to and returns the same
                    // dictionary it was given, so the union holds the same pairs and ToDictionary
                    // sees no duplicate keys.
                    validationErrors = validationErrors.Union(userDefinedPropertiesValidationErrors)
                        .ToDictionary(k => k.Key, v => v.Value);
                }



                // Only errors on keys the client sent abort the update, compared
                // case-insensitively. For example, a request with "Name" that fails validation
                // throws 400. A failing field the client did not send lets the save go through,
                // and its error is returned afterwards.
                if (keys.Intersect(validationErrors.Keys, StringComparer.OrdinalIgnoreCase).Any())
                {
                    throw new DetailedValidationException(validationErrors);
                }

                // The main catalog is saved before the siblings reordered by the sort.
                SaveProductCatalogPipeline.Execute(catalog);
                foreach (var c in updatedCatalogs)
                    SaveProductCatalogPipeline.Execute(c);

                // Errors reaching this point belong to fields the request did not touch; the save
                // has happened and they are reported in a normal JSON response.
                if (validationErrors.Any())
                {
                    return Json(validationErrors, ViewHelpers.CamelCase);
                }

                return Ok();
            }
            catch (DetailedValidationException e)
            {
                // Builds the 400 response by hand so the body is the camel-cased map of field
                // names to error lists instead of a single message.
                var result = new HttpResponseMessage(HttpStatusCode.BadRequest);
                var json = JsonConvert.SerializeObject(e.Errors, ViewHelpers.CamelCase);
                result.Content = new StringContent(json, Encoding.Default, "application/json");

                return new ResponseMessageResult(result);
            }
            catch (ValidationException e)
            {
                // A ValidationException from the user-defined step, such as a missing culture for
                // a multilingual field, becomes a plain 400 with its message.
                return new BadRequestErrorMessageResult(e.Message, this);
            }
            catch (NotFoundException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
        }

        /// <summary>
        /// Builds the catalog through ICreateCatalog, checks its built-in fields, positions it
        /// among the other catalogs and then saves it. Any validation error stops the request
        /// before sorting or saving.
        /// </summary>
        [Route("")]
        [HttpPost]
        public IHttpActionResult Create([FromBody]Models.CreateCatalogRequest createCatalogRequest)
        {
            try
            {
                // create catalog must validate the request before save
                var newCatalog = CatalogCreator.CreateNewCatalog(new ZenvaLix.Catalog.Models.CreateCatalogRequest()
                {
                    Name = createCatalogRequest.Name,
                    DefinitionGuid = createCatalogRequest.DefinitionGuid,
                    SortOrder = createCatalogRequest.SortOrder,
                    ProductCatalogGroupGuid = createCatalogRequest.StoreGuid
                });

                // validate catalog built in properties
                var validateResult = ValidateBuiltInProperties(newCatalog, "");
                // Culture-scoped description errors are kept only when their culture equals the
                // empty string passed above; all other errors are flattened into one message. For
                // example Name with errors "a" and "b" plus SortOrder with "c" becomes "a,b c ".
                if (validateResult.Any())
                {
                    string errorMessage = "";
                    foreach (var error in validateResult)
                    {
                        errorMessage += $"{String.Join(",", error.Value)} ";
                    }
                    throw new ValidationException(errorMessage);
                }

                //sort catalog
                SortProductCatalogs.Sort(newCatalog, createCatalogRequest.SortOrder);

                //save catalog
                SaveProductCatalogPipeline.Execute(newCatalog);

                

                return Json(new CreateCatalogResponse
                {
                    Guid = newCatalog.Guid,
                    Name = newCatalog.Name,
                    SortOrder = newCatalog.SortOrder,
                    HasChildren = false,
                });
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (ValidationException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
        }

        [HttpGet]
        [Route("pricegroups/{productCatalogGuid:guid}")]
        public IHttpActionResult PriceGroups([FromUri]Guid productCatalogGuid)
        {
            try
            {
                // Used only to enforce existence and access before the price groups are read.
                LoadAndAuthorizeCatalog(productCatalogGuid);

                var priceGroupQueryResult = PriceGroupsQuery.Execute(new PriceGroupsQueryArgs
                {
                    ProductCatalogGuid = productCatalogGuid
                });

                // A null result is answered as a server error with a message that covers both a
                // missing catalog and missing permission.
                if (priceGroupQueryResult == null)
                {
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, $"Product Catalog with GUID {productCatalogGuid} not found or the current user has no permissions to access it."));
                }

                //Get all price groups
                var priceGroups = priceGroupQueryResult.Items.Select(x => new CatalogPriceGroup
                {
                    Name = x.Name,
                    Guid = x.Guid
                });
                

                return Json(priceGroups);
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (NotFoundException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, e.Message));
            }
            catch (UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
        }

        [HttpGet]
        [Route("definitions")]
        public IHttpActionResult ProductCatalogDefinitions()
        {
            // Asks for definitions registered under the type name "Product Catalogs"; only their
            // names and GUIDs are returned.
            IList<DefinitionsForTypeQueryResult.Item> definitions =
                ProductCatalogDefinitionsQuery.Execute(new DefinitionsForTypeQueryArgs
                {
                    Type = "Product Catalogs"
                }).Items;

            var productCatalogDefinition = definitions.Select(x => new ProductCatalogDefinition
            {
                Name = x.Name,
                Guid = x.Guid
            });

            return Json(productCatalogDefinition);
        }

        /// <summary>
        /// Shared guard for the read actions. An empty GUID throws ArgumentException. A catalog
        /// that is missing or soft-deleted throws NotFoundException. A user without access throws
        /// UnauthorizedException. SingleOrDefault also throws if two live catalogs share the GUID.
        /// </summary>
        protected virtual ProductCatalog LoadAndAuthorizeCatalog(Guid catalogGuid)
        {
            if (catalogGuid == Guid.Empty)
            {
                throw new ArgumentException($"invalid catalog guid {catalogGuid}");
            }

            var catalog = ProductCatalogRepository.Select(c => c.Guid == catalogGuid && !c.Deleted).SingleOrDefault();

            if (catalog == null)
            {
                throw new NotFoundException($"Product catalog with GUID {catalogGuid} not found or has been deleted.");
            }

            if (!SecurityService.UserCanAccess(catalog))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog " + catalog.Name + ".");
            }

            return catalog;
        }

        /// <summary>
        /// Maps the query result into the CatalogDetails shape the editor reads, one property
        /// object per built-in field. Each carries a label, a current value or selection,
        /// validation flags and a fixed GUID that identifies the field. Both price-group selectors
        /// take their options from AllPriceGroups. The default selector also reads
        /// DefaultPriceGroup.Guid, so the result must include a default price group.
        /// </summary>
        protected virtual object GetBuiltInProperties(ProductCatalogBuiltInPropertiesQueryResult productCatalogBuiltInPropertiesQueryResult, Guid catalogGuid)
        {
            CatalogDetails productCatalogDetails = new CatalogDetails
            {
                Meta = new MetaData
                {
                    NodeType = "productCatalog",
                    CreatedBy = productCatalogBuiltInPropertiesQueryResult.CreatedBy,
                    CreatedOn = productCatalogBuiltInPropertiesQueryResult.CreatedOn,
                    ModifiedBy = productCatalogBuiltInPropertiesQueryResult.ModifiedBy,
                    ModifiedOn = productCatalogBuiltInPropertiesQueryResult.ModifiedOn,
                    EntityGuid = catalogGuid,
                    Definition = productCatalogBuiltInPropertiesQueryResult.Definition == null ? null : new Models.Definition
                    {
                        Name = productCatalogBuiltInPropertiesQueryResult.Definition.Name,
                        Guid = productCatalogBuiltInPropertiesQueryResult.Definition.Guid
                    }
                },
                AllowedPriceGroups = new MultiSelectProperty()
                {
                    Label = "Allowed Price Groups",
                    Options = productCatalogBuiltInPropertiesQueryResult.AllPriceGroups.Select(r => new Option
                                                                        {
                                                                            Label = r.Name,
                                                                            Guid = r.Guid
                                                                        }).ToArray(),

                    Selected = productCatalogBuiltInPropertiesQueryResult.AllowedPriceGroups.Select(r => r.Guid).ToArray(),
                    Guid = Guid.Parse("e000c530-22c2-4be3-89cd-b75bbe861796")
                },
                DefaultPriceGroup = new SingleSelectProperty()
                {
                    Label = "Default Price Group",
                    Options = productCatalogBuiltInPropertiesQueryResult.AllPriceGroups.Select(r => new Option
                                                                        {
                                                                            Label = r.Name,
                                                                            Guid = r.Guid
                                                                        }).ToArray(),

                    Selected = new[] { productCatalogBuiltInPropertiesQueryResult.DefaultPriceGroup.Guid },
                    Validation = new Validation { Required = true },
                    Guid = Guid.Parse("5094ee83-23ac-4f7d-b55f-7f08292e9ed6")
                },
                Name = new TextProperty
                {
                    Label = "Name",
                    Placeholder = "Enter name",
                    Validation = new Validation { Required = true },
                    Value = productCatalogBuiltInPropertiesQueryResult.Name,
                    Guid = new Guid("5d7da649-e8ba-422c-a445-37e0f4f15527")
                },
                DisplayName = new TextProperty
                {
                    Label = "Display Name",
                    Value = productCatalogBuiltInPropertiesQueryResult.DisplayName,
                    Placeholder = "Enter a friendly display name",
                    Validation = new Validation { Required = true },
                    Guid = new Guid("f2d8be17-7d1c-4213-86c9-27f59f2c633a"),
                    Multilingual = true
                },
                DisplayOnWebsite = new BooleanProperty
                {
                    Label = "Display on Website",
                    Value = productCatalogBuiltInPropertiesQueryResult.DisplayOnWebsite,
                    Guid = new Guid("5845ff57-83fc-42fc-950a-2b9f184b35e6")
                },
                ShowPricesIncludingVAT = new BooleanProperty
                {
                    Label = "Show Prices Including VAT",
                    Value = productCatalogBuiltInPropertiesQueryResult.ShowPricesIncludingVAT,
                    Guid = new Guid("ceedeb56-e950-44a6-b0a2-1bfd70dc5c23")
                },
                Definition = new DefinitionProperty
                {
                    Guid = Guid.Parse("B2E32074-8C38-4159-8F8A-FF2151774603"),
                    Editor = "DefinitionPicker",
                    Label = "Definition",
                    Placeholder = "Select definition",
                    Validation = new Validation { Required = true }
                }
            };

            // The definition picker is always emitted with its label and validation, but it gets a
            // value and a selection only when the catalog has a definition.
            if (productCatalogBuiltInPropertiesQueryResult.Definition != null)
            {
                productCatalogDetails.Definition.Value = productCatalogBuiltInPropertiesQueryResult.Definition.Name;
                productCatalogDetails.Definition.Selected = new[] { productCatalogBuiltInPropertiesQueryResult.Definition.Guid };
            }

            // Returned as a dynamic object so the caller can add further keys to it.
            return productCatalogDetails.ToDynamic();
        }

        /// <summary>
        /// Adds one entry per definition field, keyed by the field's display name, onto the details
        /// object. A later field with the same display name overwrites an earlier one. Each entry's
        /// editor name comes from the field's data type, and select-like options come from
        /// OptionsAndSelectedValuesQuery.
        /// </summary>
        private void AddUserDefinedProperties(dynamic productCatalogDetails, string cultureCode, Guid catalogGuid)
        {
            // The dynamic details object is used as a string-keyed dictionary so that keys can be
            // named by data at run time.
            IDictionary<string, object> dictionary = productCatalogDetails;
            IDynamicPropertiesService dynamicPropertiesService = DynamicPropertiesService;

            string type = "catalogs";

            Guid entityGuid = catalogGuid;
            string str = cultureCode;
            Guid? definition = new Guid?();
            int totalCount = int.MaxValue;

            // int.MaxValue as the count asks for every dynamic property of the catalog in this
            // culture, with no definition filter.
            foreach (var fieldValue in dynamicPropertiesService.GetDynamicPropertiesForType(type, entityGuid, str, definition, totalCount))
            {
                // The data type's own properties are read to find which editor renders this field;
                // Single below requires exactly one property named "Editor".
                IList<ZenvaLix.Catalog.Models.DynamicProperty> dynamicPropertiesForType = DynamicPropertiesService.GetDynamicPropertiesForType("datatypes", fieldValue.DataTypeGuid, cultureCode, new Guid?(), int.MaxValue);

                dynamic expandoObject = new System.Dynamic.ExpandoObject();
                expandoObject.Editor = dynamicPropertiesForType.Single(x => x.DisplayName == "Editor").Value;
                expandoObject.Guid = fieldValue.DefinitionFieldGuid;
                expandoObject.Multilingual = fieldValue.Multilingual;
                expandoObject.Label = fieldValue.DisplayName;
                expandoObject.Description = fieldValue.Description;
                expandoObject.Validation = new { required = fieldValue.Required, regex = fieldValue.ValidationExpression };

                // The entry is stored before Value and the options are set; later assignments
                // still show up because the same object is referenced.
                dictionary[fieldValue.DisplayName] = expandoObject;

                // For fields that are not boolean the stored string is sent unchanged.
                if (expandoObject.Editor != Constants.Editors.BooleanEditor)
                {
                    expandoObject.Value = fieldValue.Value;
                }
                else
                {
                    // Boolean fields become true only for the exact string "True"; for example
                    // "true" or "1" yield false.
                    expandoObject.Value = fieldValue.Value == "True";
                }

                // The raw stored value and the data type let the query work out the available
                // options and which ones are selected.
                var propertiesQueryArgs = new OptionsAndSelectedValuesQueryArgs
                {
                    Editor = expandoObject.Editor,
                    Value = fieldValue.Value,
                    DataTypeGuid = fieldValue.DataTypeGuid
                };
                
                OptionsAndSelectedValuesQueryResult optionsAndSelectedValuesQueryResult =
                    OptionsAndSelectedValuesQuery.Execute(propertiesQueryArgs);
           
                // A null result leaves the entry without Options, Selected, Name or Url; that is
                // how plain value fields are returned.
                if (optionsAndSelectedValuesQueryResult != null)
                {
                    expandoObject.Options =  optionsAndSelectedValuesQueryResult.Options.Select(r => new Option {Label = r.LocalizedValue, Guid = r.Guid}).ToArray(); 
                    expandoObject.Selected =  optionsAndSelectedValuesQueryResult.Selected.ToArray(); 
                    expandoObject.Name =  optionsAndSelectedValuesQueryResult.Name;
                    expandoObject.Url =  optionsAndSelectedValuesQueryResult.Url;
                }

            }
        }

        protected virtual bool DefaultPriceGroupExists()
        {
            IRepository<PriceGroup> select = ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>();
            return select.Select(x => !x.Deleted).Any();
        }

        /// <summary>
        /// Runs the catalog validator and groups failures by field name. Failures that carry a
        /// CatalogDescriptionValidator.CustomState belong to one culture's description. They are
        /// kept only for the requested culture and keyed by the state's property name; for example
        /// a display-name error for another culture is dropped. Any other custom state type makes
        /// the cast throw.
        /// </summary>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(ProductCatalog catalog, string cultureCode)
        {
            IEnumerable<ValidationFailure> source;
            ValidationResult validationResult = CatalogValidator.Validate(catalog);

            var results = new Dictionary<string, List<string>>();

            // A valid catalog returns an empty dictionary, which callers treat as success.
            if (validationResult.IsValid != true)
            { 
                source = validationResult.Errors;

                foreach (ValidationFailure validationError in source)
                {
                    CatalogDescriptionValidator.CustomState validationErrorCustomState = (CatalogDescriptionValidator.CustomState)validationError.CustomState;
                    if (validationErrorCustomState != null)
                    {
                        if (validationErrorCustomState.cultureCode == cultureCode)
                            results.CollectForKey(validationErrorCustomState.propertyName, validationError.ErrorMessage);
                    }
                    else
                    {
                        results.CollectForKey(validationError.PropertyName, validationError.ErrorMessage);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Each known key reads its data from the field object, mostly from "value". displayName is
        /// written to the description for the given culture and is created if that culture has none
        /// yet. definition takes the first GUID in "selected" and requires exactly one matching
        /// definition. deleted sets or clears the soft-delete flag, which is how Update restores a
        /// catalog. allowedPriceGroups and defaultPriceGroup are handled with empty actions.
        /// </summary>
        protected virtual void UpdateBuiltInProperties(ProductCatalog catalog, Dictionary<string, JToken> request, string cultureCode)
        {
            request.Consume("name", field => catalog.Name = field["value"].ToString());

            request.Consume("displayName", field => catalog.ProductCatalogDescriptions.FindOrCreate(cultureCode, catalog).DisplayName = request["displayName"]["value"].ToString());

            request.Consume("displayOnWebsite", field => catalog.DisplayOnWebSite = field["value"].ToObject<bool>());

            request.Consume("showPricesIncludingVAT", field => catalog.ShowPricesIncludingVAT = field["value"].ToObject<bool>());

            request.Consume("allowedPriceGroups", field => { });

            request.Consume("defaultPriceGroup", field => { });

            request.Consume("definition", field => catalog.Definition = DefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single());

            request.Consume("deleted", field => catalog.Deleted = field["value"].ToObject<bool>());
        }

        /// <summary>
        /// Walks every remaining request entry as a definition field and saves it as an
        /// EntityProperty keyed by field, culture and catalog GUID, creating the row if absent.
        /// Errors are added to the dictionary passed in and the same dictionary is returned. Once
        /// it holds any error, including built-in errors from before the call, the method returns
        /// before saving the current field.
        /// </summary>
        protected virtual Dictionary<string, List<string>> UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, JToken> data, ProductCatalog catalog, Dictionary<string, List<string>> validationErrors)
        {
            var definition = catalog.Definition;
            foreach (KeyValuePair<string, JToken> use in data)
            {
                string key = use.Key;
                // Each entry must carry a "guid" holding the definition field's GUID; a missing or
                // malformed one makes the Guid constructor throw.
                Guid definitionFieldGuid = new Guid(use.Value["guid"].ToString());
                // A missing "selected" becomes an empty array, so the required check below can
                // test it with Any.
                JArray jArray = use.Value["selected"] != null ? use.Value["selected"].ToObject<JArray>() : new JArray();
                // The entry is read again from its text so date-like strings in "value" stay
                // strings.
                JToken jToken1 = this.GetUnparsedValue(use)["value"];
                // Single requires exactly one field on the catalog's definition with this GUID and
                // throws otherwise.
                DefinitionField definitionField = definition.GetDefinitionFields().OfType<DefinitionField>().Single(df => df.Guid == definitionFieldGuid);
                if (!(definitionField == null))
                {
                    // A non-nullable data type needs either a non-empty "value" or at least one
                    // selected item; for example {"value":"","selected":[]} records "'key' must
                    // have a value".
                    if (!definitionField.DataType.Nullable && (jToken1 == null || jToken1.ToString() == ""))
                    {
                        if (!jArray.Any())
                            validationErrors.CollectForKey(key, "'" + key + "' must have a value");
                    }
                    // The pattern check applies only when the data type has an expression and
                    // regex validation is switched on.
                    if (!string.IsNullOrWhiteSpace(definitionField.DataType.ValidationExpression) && definitionField.DataType.RegexValidationEnabled && !new Regex(definitionField.DataType.ValidationExpression).IsMatch(jToken1.ToString()))
                        validationErrors.CollectForKey(key, "'" + key + "' does not have a valid format");
                    // Any error, whether found here or passed in from built-in validation, stops
                    // the loop before this field is saved.
                    if (validationErrors.Any())
                        return validationErrors;
                    // Multilingual fields are stored per culture; other fields are stored with a
                    // null culture so one value is shared by all cultures.
                    if (definitionField.Multilingual)
                    {
                        if (cultureCode == null)
                            throw new ValidationException("cultureCode must be given when updating multilingual properties");
                    }
                    else
                        cultureCode = null;
                    // The culture is copied into a local so the repository filter reads the value
                    // fixed for this field.
                    string code = cultureCode;
                    EntityProperty entityProperty1 = EntityPropertyRepository.Select(cp => cp.DefinitionField.Guid == definitionFieldGuid && cp.CultureCode == code && cp.EntityId == catalog.Guid).FirstOrDefault();
                    // No stored value for this field, culture and catalog yet, so a new row is
                    // built with a fresh GUID.
                    if (entityProperty1 == null)
                    {
                        EntityProperty entityProperty2 = new EntityProperty();
                        entityProperty2.EntityId = catalog.Guid;
                        entityProperty2.Guid = Guid.NewGuid();
                        entityProperty2.CultureCode = cultureCode;
                        entityProperty2.DefinitionField = definitionField;
                        entityProperty1 = entityProperty2;
                    }
                    EntityProperty property = entityProperty1;
                    // Writes the converted value onto the property before it is saved.
                    UpdatePropertyValue(jToken1, jArray, property, definitionField);
                    EntityPropertyRepository.Save(property);
                }
            }
            return validationErrors;
        }

        /// <summary>
        /// Turns the request value or selection into the stored string. A non-null "value" always
        /// wins. Otherwise the selected GUIDs are mapped to text according to the data type's
        /// editor and joined. For example, a selector editor with two selected GUIDs whose enum
        /// values are Red and Green stores "Red|Green".
        /// </summary>
        protected virtual void UpdatePropertyValue(JToken value, JArray selected, EntityProperty propertyValue, DefinitionField definitionField)
        {
            // With neither a value nor a selection the property is cleared to an empty string.
            if (value == null && selected == null)
            {
                propertyValue.Value = "";
            }
            else
            {
                // Without a special editor the selected tokens are joined as they are.
                IEnumerable<string> source = selected != null ? selected.Select(token => token.ToString()) : new string[0];
                // The editor name comes from the data type's "Editor" property, falling back to
                // its definition name when that is null.
                string str = definitionField.DataType.GetProperty("Editor").GetValue<string>() ?? definitionField.DataType.DefinitionName;
                // Selected items are matched against lower-cased enum GUID strings, so the client
                // must send GUIDs in lower case for them to match.
                if (Constants.Editors.SelectorEditors.Contains(str))
                    source = definitionField.DataType.DataTypeEnums.Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())).Select(e => e.Value);
                // For the definition picker the selection names data types, and their type names,
                // ordered by type name, become the stored text.
                if (str == Constants.Editors.DefinitionPickerEditor)
                    source = DataType.All().OrderBy(dt => dt.TypeName).ToList().Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())).Select(e => e.TypeName).ToList<string>();
                // For the definition type picker the selection names data type definitions, stored
                // by name in their sort order.
                if (str == Constants.Editors.DefinitionTypePickerEditor)
                    source = Definition.Find(x => x.DefinitionType.DefinitionTypeId == Constants.Definitions.DataTypeDefinitionTypeId).Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())).OrderBy<Definition, int>(x => x.SortOrder).Select(d => d.Name);
                // Media and content editors join with commas; every other editor joins with a
                // pipe.
                if (Constants.Editors.MediaEditors.Contains(str))
                    propertyValue.SetValue(value != null ? value.ToString() : string.Join(','.ToString(), source));
                else if (Constants.Editors.ContentEditors.Contains(str))
                    propertyValue.SetValue(value != null ? value.ToString() : string.Join(','.ToString(), source));
                else
                    propertyValue.SetValue(value != null ? value.ToString() : string.Join('|'.ToString(), source));
            }
        }

        /// <summary>
        /// Parses the value again from its JSON text with date parsing switched off, so a string
        /// such as an ISO 8601 timestamp stays a string token instead of becoming a date. ToString
        /// and the regex check then see the text the client sent.
        /// </summary>
        protected virtual JToken GetUnparsedValue(KeyValuePair<string, JToken> pair)
        {
            using (StringReader stringReader = new StringReader(pair.Value.ToString()))
            {
                JsonTextReader jsonTextReader = new JsonTextReader(stringReader);
                jsonTextReader.DateParseHandling = DateParseHandling.None;
                using (JsonTextReader reader = jsonTextReader)
                    return JToken.ReadFrom(reader);
            }
        }

    }
}
