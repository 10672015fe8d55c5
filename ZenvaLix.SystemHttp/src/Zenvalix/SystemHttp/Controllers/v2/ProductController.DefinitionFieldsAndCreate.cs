/*
 * Builds the field metadata that describes a product definition, creates products and variants,
 * and lists a product's variants for a Web API product controller. AddPropertiesForDefinition
 * turns a definition's custom fields into a name-keyed dictionary, and
 * AddSharedDefinitionFieldsToDefinition then overlays the built-in fields and one entry per price
 * group. Both Create actions follow the same path: ProductCreator builds the entity,
 * ValidateBuiltInProperties collects errors, SaveProductPipeline persists the entity, and known
 * exception types become 404, 400 or 403 responses. GetVariants checks access to the parent
 * product, queries one page of variants plus their properties, and shapes each variant as an
 * ExpandoObject before adding prices and a total-count header.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Models;
using ValidationException = ZenvaLix.Exceptions.ValidationException;
using ViewHelpers = ZenvaLix.SystemHttp.Helpers.ViewHelpers;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    public partial class ProductController : ApiController
    {
        /// <summary>
        /// Returns the newest ModifiedOn across product definitions, data types and price groups,
        /// so a change in any of the three moves the result forward.
        /// </summary>
        protected virtual DateTime GetLastModifiedDate()
        {
            var lastModifiedProductDefinition = ProductDefinitionRepository.Select().Max(productDefinition => productDefinition.ModifiedOn);
            var lastModifiedDataType = DataTypeRepository.Select().Max(dataType => dataType.ModifiedOn);
            var lastModifiedPriceGroup = PriceGroupRepository.Select().Max(priceGroup => priceGroup.ModifiedOn);

            var lastModified = new[] { lastModifiedProductDefinition, lastModifiedDataType, lastModifiedPriceGroup }.Max();

            // SpecifyKind relabels the value as UTC without converting the clock time. Subtracting
            // the Millisecond component clears that part, so 12:00:05.437 becomes 12:00:05.000;
            // ticks finer than a millisecond are left as they are.
            return DateTime.SpecifyKind(lastModified, DateTimeKind.Utc).AddMilliseconds(-lastModified.Millisecond);
        }

        /// <summary>
        /// Builds one dictionary for the given definition, appends it to productMetadata and
        /// returns that same list, so the caller's list is changed in place.
        /// </summary>
        public virtual object AddPropertiesForDefinition(List<object> productMetadata, ProductDefinitionsAndDefinitionFieldsQueryResult.Item definition)
        {
            var zenvaLixProductDefinition = new Dictionary<string, object>();

            // The definition picker entry is added first. Add would throw on a duplicate key, but
            // the dictionary is new, so this call cannot clash.
            zenvaLixProductDefinition.Add("Definition", new DefinitionField
            {
                Guid = definition.DefinitionGuid,
                Label = "Definition",
                Placeholder = "Select definition",
                Validation = new Validation
                {
                    Required = true
                },
                Editor = "DefinitionPicker",
                IsVariantProperty = null
            });
            

            // Custom fields are stored with the indexer and keyed by Name. A later field with the
            // same name replaces an earlier one, and a field named "Definition" replaces the
            // picker entry.
            foreach (var definitionField in definition.DefinitionFields)
            {
                var field = new DefinitionField
                {
                    Editor = definitionField.Editor,
                    Label = definitionField.Label,
                    Multilingual = definitionField.Multilingual,
                    Description = definitionField.Description,
                    IsVariantProperty = definitionField.IsVariantProperty,
                    Validation = new Validation
                    {
                        Required = definitionField.Required,
                        Regex = definitionField.ValidationExpression
                    },
                    Guid = definitionField.DefinitionFieldGuid
                };

                // When a field has no options, it gets an empty list rather than an unset value,
                // so every custom field carries an Options list.
                if (definitionField.Options.Any())
                {
                    field.Options = definitionField.Options.Select(x => new Option
                    {
                        Guid = x.Guid,
                        Label = x.Label
                    }).ToList();
                }
                else
                {
                    field.Options = new List<Option>();
                }

                zenvaLixProductDefinition[definitionField.Name] = field;
            }

            // The shared fields are applied after the custom ones, so a custom field named, for
            // example, "Sku" or "Name" is overwritten by the built-in entry.
            AddSharedDefinitionFieldsToDefinition(zenvaLixProductDefinition);

            productMetadata.Add(zenvaLixProductDefinition);

            return productMetadata;
        }

        /// <summary>
        /// Writes a fixed set of built-in fields, each with a hard-coded Guid, and then one entry
        /// per price group the user may access. Indexer assignment means repeated calls overwrite
        /// the entries instead of throwing.
        /// </summary>
        public virtual void AddSharedDefinitionFieldsToDefinition(Dictionary<string, object> definition)
        {
            definition["Name"] = new DefinitionField
            {
                Label = "Name",
                Placeholder = "Enter name",
                Validation = new Validation
                {
                    Required = true
                },
                Guid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A"),
                Editor = "shortText"
            };

            definition["Sku"] = new DefinitionField
            {
                Label = "SKU",
                Placeholder = "Enter SKU",
                Validation = new Validation
                {
                    Required = true
                },
                Guid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B"),
                Editor = "shortText"
            };

            // Of the built-in entries, only VariantSku sets IsVariantProperty to true; the others
            // leave it at its default.
            definition["VariantSku"] = new DefinitionField
            {
                Label = "Variant SKU",
                Placeholder = "Enter variant SKU",
                Validation = new Validation
                {
                    Required = true
                },
                Guid = new Guid("F6EA1847-2A0B-42D0-8255-33970AC868E2"),
                Editor = "shortText",
                IsVariantProperty = true
            };

            definition["DisplayOnWebsite"] = new DefinitionField
            {
                Label = "Display on site",
                Placeholder = "Display on site?",
                Validation = new Validation(),
                Guid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C"),
                Editor = "boolean"
            };

            definition["ThumbnailImage"] = new DefinitionField
            {
                Label = "Thumbnail",
                Placeholder = "Thumbnail image",
                Validation = new Validation(),
                Guid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B"),
                Editor = "media"
            };

            definition["PrimaryImage"] = new DefinitionField
            {
                Label = "Image",
                Placeholder = "Primary image",
                Validation = new Validation(),
                Guid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79"),
                Editor = "media"
            };

            definition["Rating"] = new DefinitionField
            {
                Label = "Rating",
                Placeholder = "Enter Rating",
                Validation = new Validation(),
                Guid = new Guid("C2DAC463-7E87-4F55-992A-882545B85698"),
                Editor = "number"
            };

            definition["CreatedBy"] = new DefinitionField
            {
                Label = "Created By",
                Placeholder = "Created By",
                Validation = new Validation(),
                Guid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D"),
                Editor = "shortText"
            };

            definition["ModifiedBy"] = new DefinitionField
            {
                Label = "Modified By",
                Placeholder = "Modified By",
                Validation = new Validation(),
                Guid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D"),
                Editor = "shortText"
            };

            definition["CreatedOn"] = new DefinitionField
            {
                Label = "Created On",
                Placeholder = "Created On",
                Validation = new Validation(),
                Guid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423"),
                Editor = "DateTime"
            };

            definition["ModifiedOn"] = new DefinitionField
            {
                Label = "Modified On",
                Placeholder = "Modified On",
                Validation = new Validation(),
                Guid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B"),
                Editor = "DateTime"
            };
            
            // DisplayName and the two description fields are the only built-ins marked
            // Multilingual.
            definition["DisplayName"] = new DefinitionField
            {
                Label = "Display Name",
                Placeholder = "Display Name",
                Validation = new Validation(),
                Guid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B"),
                Editor = "shortText",
                Multilingual = true
            };
            
            definition["ShortDescription"] = new DefinitionField
            {
                Label = "Short description",
                Placeholder = "Short description",
                Validation = new Validation(),
                Guid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5"),
                Editor = "longText",
                Multilingual = true
            };

            definition["LongDescription"] = new DefinitionField
            {
                Label = "Long description",
                Placeholder = "Long description",
                Validation = new Validation(),
                Guid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D"),
                Editor = "richText",
                Multilingual = true
            };
            
            // The dotted names are literal dictionary keys, not nested objects.
            definition["ProductRelationType.Name"] = new DefinitionField
            {
                Label = "Product relation type name",
                Placeholder = "Product relation type name",
                Validation = new Validation(),
                Guid = new Guid("89F155DE-BF3A-4369-BE2D-216EC355A31C"),
                Editor = "shortText",
                Multilingual = false
            };

            definition["ProductRelationType.Description"] = new DefinitionField
            {
                Label = "Product relation type description",
                Placeholder = "Product relation type description",
                Validation = new Validation(),
                Guid = new Guid("6B65D7C1-3EAE-446A-9222-BC21853B74DB"),
                Editor = "richText",
                Multilingual = false
            };

            // Only non-deleted price groups are read. Each is projected to its name, Guid,
            // description (used as the placeholder) and currency ISO code.
            foreach (var priceGroup in PriceGroupRepository.Select(priceGroup => !priceGroup.Deleted).Select(priceGroup => new
            {
                priceGroup.Name,
                priceGroup.Guid,
                PlaceHolder = priceGroup.Description,
                priceGroup.Currency.ISOCode
            }))
            {
                // Groups the current user cannot access are skipped, so the metadata returned can
                // differ from one user to another.
                if (!SecurityService.UserCanAccess(priceGroup.Guid)) continue;

                // Price entries are anonymous objects rather than DefinitionField, which is why
                // the dictionary holds object values. They are keyed by price group name, so a
                // group whose name matches a field key replaces that field. The cast keeps
                // IsVariantProperty present as a typed null.
                definition[priceGroup.Name] = new
                {
                    priceGroup.Name,
                    priceGroup.Guid,
                    priceGroup.PlaceHolder,
                    Validation = new Validation(),
                    priceGroup.ISOCode,
                    Editor = "Price",
                    IsVariantProperty = (bool?)null
                };
            }
        }
        

        /// <summary>
        /// v2/products (create)
        /// Adds a product
        /// </summary>
        [HttpPost]
        [Route("")]
        public IHttpActionResult Create([FromBody] CreateProductRequest product)
        {
            try
            {
                // ProductCreator maps the request onto a new product entity. Validation and saving
                // happen afterwards.
                var eProduct = ProductCreator.Create(product);

                // Each error entry's values are joined with commas, and entries are separated by
                // spaces. For example, one entry ["Required"] and another ["Required","Too long"]
                // give "Required Required,Too long ", with the trailing space kept because this
                // action does not trim.
                var validationErrors = ValidateBuiltInProperties(eProduct, "");
                if (validationErrors.Any())
                {
                    var sbErrors = "";
                    foreach (var kv in validationErrors)
                    {
                        sbErrors += string.Join(",", kv.Value) + " ";
                    }

                    // This is thrown inside the try block and caught below, so invalid input
                    // produces a 400 response carrying the joined messages.
                    throw new Exceptions.ValidationException(sbErrors);
                }

                // The product is saved only after validation passes. The response then uses Single
                // to read SortOrder from the relation to the requested category, which requires
                // exactly one such relation.
                SaveProductPipeline.Execute(eProduct);

                // Last, output
                return Json(new CreateProductResponse
                {
                    Guid = eProduct.Guid,
                    Name = eProduct.Name,
                    Sku = eProduct.Sku,
                    CategoryGuid = product.CategoryGuid,
                    SortOrder = eProduct.CategoryProductRelations.Single(x => x.Category.Guid == product.CategoryGuid).SortOrder
                });
            }
            catch (Exceptions.NotFoundException e)
            {
                // Only these four exception types are translated here: not found becomes 404, a
                // null argument or failed validation becomes 400, and unauthorized becomes 403
                // Forbidden. Any other exception propagates.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, e.Message));
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (Exceptions.UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
            catch (Exceptions.ValidationException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
        }

        /// <summary>
        /// v2/products/{guid}/variants
        /// Adds a variant to a product
        /// </summary>
        [HttpPost]
        [Route("{productGuid:guid}/variants")]
        public IHttpActionResult Create([FromUri]Guid productGuid, [FromBody] CreateVariantRequest variant)
        {
            try
            {
                // The Guid from the route overwrites any ProductGuid sent in the body, so the URL
                // decides which product the variant is attached to.
                variant.ProductGuid = productGuid;

                // CreateVariant builds the variant entity from the request. It is validated and
                // saved the same way as a product.
                var eVariant = ProductCreator.CreateVariant(variant);

                var validationErrors = ValidateBuiltInProperties(eVariant, "");
                if (validationErrors.Any())
                {
                    var sbErrors = "";
                    foreach (var kv in validationErrors)
                    {
                        sbErrors += string.Join(",", kv.Value) + " ";
                    }

                    // Unlike the product action, this trims the message, removing the trailing
                    // space left by the join loop.
                    throw new Exceptions.ValidationException(sbErrors.Trim());
                }

                // A variant's response includes its Guid, Name and VariantSku, but no category
                // details.
                SaveProductPipeline.Execute(eVariant);

                // Last, output
                return Json(new CreateVariantResponse
                {
                    Guid = eVariant.Guid,
                    Name = eVariant.Name,
                    VariantSku = eVariant.VariantSku
                });
            }
            catch (Exceptions.NotFoundException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, e.Message));
            }
            catch (ArgumentNullException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
            catch (Exceptions.UnauthorizedException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Forbidden, e.Message));
            }
            catch (Exceptions.ValidationException e)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message));
            }
        }

        /// <summary>
        /// GET v2/products/{guid}/variants/{cultureCode}
        ///
        /// Gets all variants related to a product
        /// </summary>
        [HttpGet]
        [Route("{productGuid:guid}/variants/{cultureCode}")]
        public async Task<IHttpActionResult> GetVariants(
            [FromUri]Guid productGuid, 
            [FromUri]string cultureCode,
            int? limit = 30,
            int? startAt = null,
            string sort = "")
        {
            #region Authorization

            // Authorize
            var parentProduct = ProductRepository.SingleOrDefault(product => product.Guid == productGuid);

            // The access check runs before any query. The exception is not caught in this action,
            // unlike the ones thrown inside the Create actions.
            if (!SecurityService.CanAccessProduct(parentProduct))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product: " + parentProduct.Name);
            }

            #endregion

            // Getting products is the same as getting variants really, only difference is the parent category guid
            var allZenvaLixProducts = ProductsQuery.Execute(new ProductsBuiltInPropertiesQueryArgs
            {
                CultureCode = cultureCode,
                ProductGuid = productGuid,
                Limit = limit.GetValueOrDefault(30),
                StartAtIndex = startAt.GetValueOrDefault(),
                Sort = sort,
                IncludeVariants = true,
            });

            // Properties are fetched only for the Guids on the current page. Limit is set to
            // int.MaxValue so that none of those variants' properties are cut off by paging.
            var properties = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs
            {
                ProductGuids = allZenvaLixProducts.Items.Select(x => x.Guid).ToList(),
                CultureCode = cultureCode,
                Limit = int.MaxValue,
                Sort = sort,
                IsVariant = true
            });

            // The output list is filled in the same order as allZenvaLixProducts.Items, and
            // AddPrices later receives the Guids in that same order.
            var allZenvalixProductsOutput = new List<object>();
            foreach (var product in allZenvaLixProducts.Items)
            {
                // Create a dynamic product
                var zenvalixProduct = new ExpandoObject();

                // Add meta data 
                MapMetadata(zenvalixProduct, product.Definition.Guid, product.Definition.Name, product.Guid, product.CreatedBy, product.CreatedOn, product.ModifiedBy, product.ModifiedOn, "productVariant", null);

                #region Add built-ins

                AddBuiltInProperties(zenvalixProduct, product);

                #endregion

                // Each variant scans the whole property result for rows whose ProductGuid matches
                // its own Guid.
                var productProperties = properties.Items
                    .Where(x => x.ProductGuid == product.Guid);

                // Add product properties
                MapProperties(zenvalixProduct, productProperties.Select(x => new Property
                {
                    Editor = x.Editor,
                    Guid = x.ProductGuid,
                    Name = x.Name,
                    Selected = x.Selected,
                    Value = x.Value,
                    DefinitionFieldGuid = x.DefinitionFieldGuid
                }).ToList());

                // Each assembled ExpandoObject is added to the output list before prices are
                // attached in a separate pass.
                allZenvalixProductsOutput.Add(zenvalixProduct);
            }

            // Add prices
            if (allZenvaLixProducts.Items.Any())
            {
                // Prices are added in one call for the whole page. The call is skipped when the
                // page is empty.
                AddPrices(allZenvalixProductsOutput, allZenvaLixProducts.Items.Select(x => x.Guid).ToList());
            }

            // The JSON result is executed here to obtain the HttpResponseMessage, so a header can
            // be added; properties are serialized in camelCase.
            var response = await Json(allZenvalixProductsOutput, ViewHelpers.CamelCase).ExecuteAsync(default(global::System.Threading.CancellationToken));
            // X-total-count carries TotalCount from the query result rather than the number of
            // items in this page, so clients can page through the full set.
            response.Headers.Add("X-total-count", allZenvaLixProducts.TotalCount.ToString());

            // Wraps the modified message so Web API returns it as is, including the added header.
            return new System.Web.Http.Results.ResponseMessageResult(response);
        }
    }
}
