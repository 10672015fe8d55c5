/*
 * Serves the v2 product HTTP endpoints: reading one product as a flat JSON object, listing product
 * definitions, serving full definition metadata with HTTP caching, partially updating a product,
 * and deleting one. A read runs two queries and merges meta, built-in and dynamic properties into
 * one ExpandoObject keyed by field name, and each entry carries a field GUID. The full-definition
 * endpoint sends the same fixed GUIDs together with editor, label and validation metadata, so a
 * client can join values to metadata by GUID. An update changes built-in fields first, then
 * validates, then writes user-defined properties, and ends in the SaveProduct pipeline. Typed
 * exceptions raised along the way become 400, 404 or 401 responses in each action's catch blocks.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using System.Web.Http.Results;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    /// <summary>
    /// All actions sit under the route prefix. FullDefinitions takes its culture from
    /// LocalizationContext, while ProductDetails and Update take it from the URL.
    /// </summary>
    [IsAuthenticated]
    [RoutePrefix("zenvalixapi/v2/products")]
    [EnsureUserCulture]
    public class ProductController : ApiController
    {
        /// <summary>
        /// Each service property below calls ObjectFactory.Resolve or PipelineFactory.Create again
        /// on every access, and keeps nothing in a field. Whether two accesses return the same
        /// instance depends on how the container is set up.
        /// </summary>
        public IPipeline<Product> DeleteProductPipeline => PipelineFactory.Create<Product>("DeleteProduct");
        /// <summary>
        /// Resolved by the registration name "ProductDefinitionsAndDefinitionFieldsQuery".
        /// FullDefinitions uses it for definitions together with their fields, and
        /// ShallowProductDefinitionQuery below serves the lighter name-and-GUID listing.
        /// </summary>
        public IQuery<ProductDefinitionsAndDefinitionFieldsQueryArgs, ProductDefinitionsAndDefinitionFieldsQueryResult> ProductDefinitionsQuery
            => ObjectFactory.Instance.Resolve<IQuery<ProductDefinitionsAndDefinitionFieldsQueryArgs, ProductDefinitionsAndDefinitionFieldsQueryResult>>("ProductDefinitionsAndDefinitionFieldsQuery");

        public ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();

        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> ShallowProductDefinitionQuery
            => ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();

        /// <summary>
        /// Price groups feed two things: the Last-Modified date in GetLastModifiedDate and the
        /// price entries added in AddSharedDefinitionFieldsToDefinition.
        /// </summary>
        public IRepository<PriceGroup> PriceGroupRepository => ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>();
        public ILocalizationContext LocalizationContext => ObjectFactory.Instance.Resolve<ILocalizationContext>();
        public IRepository<ProductDefinition> ProductDefinitionRepository => ObjectFactory.Instance.Resolve<IRepository<ProductDefinition>>();

        public IQuery<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult> ProductBuiltInPropertiesQuery
            => ObjectFactory.Instance.Resolve<IQuery<ProductBuiltInPropertiesQueryArgs, ProductBuiltInPropertiesQueryResult>>();

        public IQuery<ProductPropertiesQueryArgs, ProductPropertiesQueryResult> ProductPropertiesQuery
            => ObjectFactory.Instance.Resolve<IQuery<ProductPropertiesQueryArgs, ProductPropertiesQueryResult>>();

        public IRepository<DataType> DataTypeRepository => ObjectFactory.Instance.Resolve<IRepository<DataType>>();
        public IImageService ImageService => ObjectFactory.Instance.Resolve<IImageService>();
        public IRepository<Product> ProductRepository => ObjectFactory.Instance.Resolve<IRepository<Product>>();

        public IRepository<ProductProperty> ProductPropertyRepository
            => ObjectFactory.Instance.Resolve<IRepository<ProductProperty>>();

        public IRepository<ProductDescriptionProperty> ProductDescriptionPropertyRepository
            => ObjectFactory.Instance.Resolve<IRepository<ProductDescriptionProperty>>();

        public IRepository<ProductDescription> ProductDescriptionRepository
            => ObjectFactory.Instance.Resolve<IRepository<ProductDescription>>();

        /// <summary>
        /// The validator's failures may carry a ProductDescriptionValidator.CustomState, which
        /// ValidateBuiltInProperties uses to keep only the errors for the requested culture.
        /// </summary>
        public AbstractValidator<Product> ProductValidator => ObjectFactory.Instance.Resolve<AbstractValidator<Product>>();
        public IPipeline<Product> SaveProductPipeline => PipelineFactory.Create<Product>("SaveProduct");

        [HttpGet, Route("{productGuid:guid}/{cultureCode}")]
        public IHttpActionResult ProductDetails(
            [FromUri] Guid productGuid,
            [FromUri] string cultureCode
            )
        {
            // Both queries receive the same culture and GUID, so built-in and dynamic values come
            // from the same language.
            ProductBuiltInPropertiesQueryResult productBuiltInPropertiesQueryResult = ProductBuiltInPropertiesQuery.Execute(new ProductBuiltInPropertiesQueryArgs
            {
                CultureCode = cultureCode,
                ProductGuid = productGuid
            });

            // Limit is set to Int32.MaxValue so the query returns every dynamic property rather
            // than a page of them.
            ProductPropertiesQueryResult productDynamicProperties = ProductPropertiesQuery.Execute(new ProductPropertiesQueryArgs
            {
                CultureCode = cultureCode,
                ProductGuid = productGuid,
                Limit = Int32.MaxValue
            });

            ExpandoObject product =
                new ExpandoObject();

            // The order matters. AddProperties writes through the dictionary last, so a dynamic
            // property whose name matches a key already set (ExpandoObject keys are
            // case-sensitive), such as "Sku", replaces the built-in entry.
            AddMeta(product, productBuiltInPropertiesQueryResult);

            AddBuiltInProperties(product, productBuiltInPropertiesQueryResult);

            AddProperties(product, productDynamicProperties);

            return Json(product, ViewHelpers.CamelCase);
        }

        /// <summary>
        /// Adds one entry per dynamic property, keyed by the property name, and each entry holds
        /// the definition field GUID and the value. If two items share a name, the later item
        /// replaces the earlier one.
        /// </summary>
        protected virtual void AddProperties(object productData, ProductPropertiesQueryResult productDynamicProperties)
        {
            // The cast works because callers pass an ExpandoObject, which implements
            // IDictionary<string, object>; any other type would give null here.
            IDictionary<string, object> data = (productData as IDictionary<string, object>);

            foreach (ProductPropertiesQueryResult.Item item in productDynamicProperties.Items)
            {
                dynamic o =
                    new ExpandoObject();

                o.Guid = item.DefinitionFieldGuid;

                if (Constants.Editors.MediaEditors.Contains(item.Editor))
                {
                    // A media value is a '|'-separated list of media ids, and empty segments are
                    // dropped. For "a||b", values is ["a","b"] and only "a" is used for the image
                    // lookup. For an empty string, values is empty and GetImage receives null.
                    var values = item.Value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    var image = ImageService.GetImage(values.FirstOrDefault());
                    
                    // new string[1] is an array holding one null, so Except removes null entries.
                    // Except also has set semantics, so "a|b|a" becomes ["a","b"].
                    o.Selected = values.Except(new string[1]).ToArray();
                    o.MediaUrl = image.Url;
                    o.MediaName = image.Name;
                }

                if (Constants.Editors.BooleanEditor == item.Editor)
                {
                    // The comparison is exact and case-sensitive: only the text "True" gives true,
                    // while "true" or "1" give false.
                    o.Value = item.Value == "True";
                }
                else
                {
                    o.Value = item.Value;
                }

                // Selector editors replace any Selected set above with the query's own selection
                // list.
                if (Constants.Editors.SelectorEditors.Contains(item.Editor))
                {
                    o.Selected = item.Selected;
                }

                data[item.Name] = o;
            }
        }

        /// <summary>
        /// Each built-in field becomes an object holding its value and a fixed GUID. Each GUID is
        /// the same one used for that field in AddSharedDefinitionFieldsToDefinition, and the
        /// client uses it to pair the value with the field's metadata.
        /// </summary>
        protected virtual void AddBuiltInProperties(dynamic product, ProductBuiltInPropertiesQueryResult productBuiltInPropertiesQueryResult)
        {

            product.DisplayOnWebsite = new
            {
                value = productBuiltInPropertiesQueryResult.DisplayOnWebsite,
                guid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C")
            };

            product.Sku = new
            {
                value = productBuiltInPropertiesQueryResult.Sku,
                guid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B")
            };

            product.Name = new
            {
                value = productBuiltInPropertiesQueryResult.Name,
                guid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A")
            };

            product.DisplayName = new
            {
                value = productBuiltInPropertiesQueryResult.DisplayName,
                guid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B")
            };

            product.VariantSku = new
            {
                value = productBuiltInPropertiesQueryResult.Name,
                guid = new Guid("F6EA1847-2A0B-42D0-8255-33970AC868E2")
            };

            product.SortOrder = new
            {
                value = productBuiltInPropertiesQueryResult.SortOrder,
                guid = new Guid("7FF733F7-689E-416F-95F7-EC4DD179829B")
            };

            product.ShortDescription = new
            {
                value = productBuiltInPropertiesQueryResult.DisplayName,
                guid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5")
            };

            product.LongDescription = new
            {
                value = productBuiltInPropertiesQueryResult.LongDescription,
                guid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D")
            };

            // Wrapping the id in an array and removing null gives an empty selected array when no
            // primary image is set, and a one-element array otherwise.
            product.PrimaryImage = new
            {
                value = productBuiltInPropertiesQueryResult.PrimaryImageName,
                selected = new string[] { productBuiltInPropertiesQueryResult.PrimaryImageId }.Except(new string[1]).ToArray(),
                mediaUrl = productBuiltInPropertiesQueryResult.PrimaryImageUrl,
                guid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79")
            };

            product.ThumbnailImage = new
            {
                value = productBuiltInPropertiesQueryResult.ThumbnailImageName,
                selected = new string[] { productBuiltInPropertiesQueryResult.ThumbnailImageId }.Except(new string[1]).ToArray(),
                mediaUrl = productBuiltInPropertiesQueryResult.ThumbnailImageUrl,
                guid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B")
            };

            // Definition is dereferenced here and in AddMeta without a null check, so the built-in
            // query result must always carry a definition.
            product.Definition = new
            {
                value = productBuiltInPropertiesQueryResult.Definition.Name,
                selected = new Guid[] { productBuiltInPropertiesQueryResult.Definition.Guid },
                guid = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603")
            };
        }

        /// <summary>
        /// Adds a "Meta" block with the definition reference, the product GUID, audit fields and
        /// the fixed entity name "product". The client can tell it apart from field entries because
        /// it has no value/guid pair.
        /// </summary>
        protected virtual void AddMeta(dynamic product, ProductBuiltInPropertiesQueryResult productBuiltInPropertiesQueryResult)
        {
            product.Meta = new
            {
                definition = new Models.Definition
                {
                    Guid = productBuiltInPropertiesQueryResult.Definition.Guid,
                    Name = productBuiltInPropertiesQueryResult.Definition.Name
                },
                guid = productBuiltInPropertiesQueryResult.Guid,
                createdBy = productBuiltInPropertiesQueryResult.CreatedBy,
                createdOn = productBuiltInPropertiesQueryResult.CreatedOn,
                modifiedBy = productBuiltInPropertiesQueryResult.ModifiedBy,
                modifiedOn = productBuiltInPropertiesQueryResult.ModifiedOn,
                entity = "product"
            };
        }

        [HttpGet]
        [Route("definitions")]
        public async Task<IHttpActionResult> Definitions()
        {
            // Returns only the name and GUID of each definition of type "Products", with no field
            // metadata.
            IList<DefinitionsForTypeQueryResult.Item> result = ShallowProductDefinitionQuery.Execute(new DefinitionsForTypeQueryArgs { Type = "Products" }).Items;

            var resultFiltered = result.Select(x => new CategoryDefinition
            {
                Name = x.Name,
                Guid = x.Guid
            });
            return Json(resultFiltered);
        }

        [HttpGet]
        [Route("definitions/full")]
        public async Task<IHttpActionResult> FullDefinitions()
        {
            // The date is computed before the If-Modified-Since check so the same value decides
            // the 304 answer and fills the Last-Modified header.
            DateTime modified = GetLastModifiedDate();
            // The header's DateTime is marked as UTC before the comparison, and
            // GetLastModifiedDate also returns a UTC value. A 304 is sent when the client's date
            // is equal to or later than the newest ModifiedOn. Example: a header of 12:00:05
            // against a modified time of 12:00:05 gives a compare result of 0, so the response is
            // 304.
            if (Request.Headers.IfModifiedSince != null &&
                DateTime.Compare(DateTime.SpecifyKind(Request.Headers.IfModifiedSince.Value.DateTime, DateTimeKind.Utc), modified) >= 0)
            {
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.NotModified));
            }

            IList<ProductDefinitionsAndDefinitionFieldsQueryResult.Item> result = ProductDefinitionsQuery.Execute(new ProductDefinitionsAndDefinitionFieldsQueryArgs { CultureCode = LocalizationContext.CurrentCultureCode }).Items;
            var productMetadata = new List<object>();

            foreach (ProductDefinitionsAndDefinitionFieldsQueryResult.Item definition in result)
            {
                AddPropertiesForDefinition(productMetadata, definition);
            }

            // The JSON result is run to a concrete HttpResponseMessage here so its cache headers
            // can be set before it is returned.
            HttpResponseMessage response = await Json(productMetadata, ViewHelpers.CamelCase).ExecuteAsync(CancellationToken.None);
            response.Headers.CacheControl = new CacheControlHeaderValue
            {
                Public = true
            };
            // Clients send this value back in If-Modified-Since on later calls, so it must match
            // what GetLastModifiedDate produces on the next request.
            response.Content.Headers.LastModified = modified;

            return new ResponseMessageResult(response);
        }

        /// <summary>
        /// A PATCH body maps field names to JSON objects. Built-in fields read "value" or
        /// "selected", and user-defined fields also carry "guid".
        /// </summary>
        [HttpPatch]
        [Route("{productGuid:guid}/{cultureCode}")]
        public IHttpActionResult Update(
            [FromUri] Guid productGuid,
            [FromUri] string cultureCode,
            [FromBody] Dictionary<string, JToken> request)
        {
            try
            {
                // A blank culture is reported as NotFoundException, so the client gets a 404
                // rather than a 400.
                if (string.IsNullOrWhiteSpace(cultureCode))
                {
                    throw new NotFoundException("Culture code must be given");
                }

                // The keys are captured before any update step runs, so they reflect the fields
                // exactly as the client sent them.
                string[] updatedFieldKeys = request.Keys.ToArray();

                Product product = ProductRepository.SingleOrDefault(prod => prod.Guid == productGuid);

                if (product == null)
                {
                    throw new NotFoundException(string.Format("Could not find product with id {0}", productGuid));
                }

                // Distinct collapses products that sit in several categories of the same catalog.
                // A product with no category relations yields an empty array, and then both checks
                // below throw UnauthorizedException.
                ProductCatalog[] catalogs = product.CategoryProductRelations.Select(relation => relation.Category.ProductCatalog).Distinct().ToArray();

                // Each check passes if it passes for any one catalog. Access and edit rights may
                // therefore come from two different catalogs.
                if (!catalogs.Any(catalog => SecurityService.UserCanAccess(catalog)))
                {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to access this product catalog.");
                }

                if (!catalogs.Any(catalog => SecurityService.CanEditProduct(catalog)))
                {
                    throw new UnauthorizedException("Current user is not allowed to edit this product");
                }

                UpdateBuiltInProperties(product, cultureCode, request);

                Dictionary<string, List<string>> validationErrors = ValidateBuiltInProperties(product, cultureCode);

                // Without a product definition, user-defined fields are skipped and any
                // non-built-in keys in the request are ignored.
                if (product.ProductDefinition != null)
                {
                    // validationErrors already holds the built-in errors. If it is non-empty, the
                    // first pass of that method's loop throws DetailedValidationException,
                    // whichever keys were sent.
                    UpdateAndValidateUserDefinedProperties(cultureCode, request, product, validationErrors);
                }

                // Only errors on fields the client sent, compared ignoring case, block the save.
                // Example: a request with only "name" whose validation fails on "Sku" is still
                // saved, and it returns 200 with the error map.
                if (validationErrors.Keys.Intersect(updatedFieldKeys, StringComparer.OrdinalIgnoreCase).Any())
                {
                    throw new DetailedValidationException(validationErrors);
                }

                //SaveProduct
                if (validationErrors.Any())
                {
                    // The product is saved even though errors exist, and the remaining errors go
                    // back in the 200 body as information.
                    SaveProductPipeline.Execute(product);

                    return Json(validationErrors, ViewHelpers.CamelCase);
                }

                SaveProductPipeline.Execute(product);

                return Ok();
            }
            catch (DetailedValidationException ex)
            {
                // Validation failures return 400 with the error map serialized as a JSON body,
                // keyed by field name.
                HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.BadRequest);
                String json = JsonConvert.SerializeObject(ex.Errors, ViewHelpers.CamelCase);
                response.Content = new StringContent(json, Encoding.Default, "application/json");

                return new ResponseMessageResult(response);
            }
            catch (System.ComponentModel.DataAnnotations.ValidationException ex)
            {
                // Raised by UpdateAndValidateUserDefinedProperties when a multilingual field has
                // no culture. The message is returned as a plain 400.
                return new BadRequestErrorMessageResult(ex.Message, this);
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

        /// <summary>
        /// Each Consume call handles one built-in key and its callback writes the matching product
        /// member. Multilingual text goes to the product description for cultureCode, which
        /// FindOrCreate supplies.
        /// </summary>
        protected virtual void UpdateBuiltInProperties(Product product, string cultureCode, Dictionary<string, JToken> request)
        {
            request.Consume("sku", field =>
            {
                product.Sku = field["value"].ToString();
            });

            request.Consume("name", field =>
            {
                product.Name = field["value"].ToString();
            });

            request.Consume("displayOnWebsite", field =>
            {
                product.DisplayOnSite = field["value"].ToObject<Boolean>();
            });

            request.Consume("thumbnailImage", field =>
            {
                // The first "selected" entry becomes the media id. An empty array gives null,
                // which clears the image.
                string value = field["selected"].FirstOrDefault() != null ? field["selected"].FirstOrDefault().ToString() : null;

                product.ThumbnailImageMediaId = value;
            });

            request.Consume("primaryImage", field =>
            {
                string value = field["selected"].FirstOrDefault() != null ? field["selected"].FirstOrDefault().ToString() : null;
                
                product.PrimaryImageMediaId = value;
            });

            request.Consume("definition", field =>
            {
                // Only the first selected GUID is used. Single throws unless exactly one
                // definition has that GUID, and a malformed GUID string throws FormatException.
                product.ProductDefinition = ProductDefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single();
            });

            request.Consume("displayName", field =>
            {
                product.ProductDescriptions.FindOrCreate(cultureCode, product).DisplayName = request["displayName"]["value"].ToString();
            });

            request.Consume("shortDescription", field =>
            {
                product.ProductDescriptions.FindOrCreate(cultureCode, product).ShortDescription = request["shortDescription"]["value"].ToString();
            });

            request.Consume("longDescription", field =>
            {
                product.ProductDescriptions.FindOrCreate(cultureCode, product).LongDescription = request["longDescription"]["value"].ToString();
            });
        }

        /// <summary>
        /// Runs the product validator and returns field-keyed error lists. Failures that carry
        /// description custom state count only when their culture matches, so errors in other
        /// languages do not block this edit.
        /// </summary>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(Product product, string cultureCode)
        {
            var validationErrors = new Dictionary<string, List<string>>();
            ValidationResult builtInPropertyValidationResult = ProductValidator.Validate(product);

            if (!builtInPropertyValidationResult.IsValid)
            {
                foreach (ValidationFailure error in builtInPropertyValidationResult.Errors)
                {
                    var customState = (ProductDescriptionValidator.CustomState)error.CustomState;

                    if (customState != null)
                    {
                        if (customState.cultureCode == cultureCode)
                        {
                            // A culture-specific failure is keyed by the custom state's property
                            // name rather than FluentValidation's PropertyName, so it lines up
                            // with the request keys.
                            validationErrors.CollectForKey(customState.propertyName, error.ErrorMessage);
                        }

                        continue; // custom state and culturecode does not match - not error
                    }

                    validationErrors.CollectForKey(error.PropertyName, error.ErrorMessage);
                }
            }

            return validationErrors;
        }

        protected virtual void UpdateAndValidateUserDefinedProperties(string cultureCode,
            Dictionary<string, JToken> data,
            Product product,
            Dictionary<string, List<string>> validationErrors)
        {
            // Every remaining pair in the request is treated as a user-defined field and must
            // carry a "guid" that parses as a GUID.
            foreach (KeyValuePair<string, JToken> pair in data)
            {
                string key = pair.Key;
                Guid guid = new Guid(pair.Value["guid"].ToString());

                // A missing "selected" becomes an empty array, so UpdatePropertyValue never
                // receives null from this caller.
                JArray selected = (pair.Value["selected"] != null) ? pair.Value["selected"].ToObject<JArray>() : new JArray();
                // The value is read from a re-parsed copy so that date-like text stays a string
                // token; see GetUnparsedValue.
                JToken value = GetUnparsedValue(pair)["value"];

                ProductDefinitionField productDefinitionField =
                    product.ProductDefinition.ProductDefinitionFields.SingleOrDefault(df => df.Guid == guid);

                // A non-nullable data type needs either a value or at least one selected entry. A
                // pair with neither is reported under its request key.
                if (!productDefinitionField.DataType.Nullable && value == null && !selected.Any())
                {
                    validationErrors.CollectForKey(key, "'" + key + "' must have a value");
                }

                // The regex runs only when an expression exists and regex validation is enabled
                // for the data type. It tests the value's text form.
                if (!string.IsNullOrWhiteSpace(productDefinitionField.DataType.ValidationExpression) && productDefinitionField.DataType.RegexValidationEnabled)
                {
                    var regex = new Regex(productDefinitionField.DataType.ValidationExpression);

                    if (!regex.IsMatch(value.ToString()))
                    {
                        validationErrors.CollectForKey(key, "'" + key + "' does not have a valid format");
                    }
                }

                // Any error, including built-in errors passed in by Update, throws here before the
                // property is written. Pairs handled in earlier passes have already been passed to
                // Save by then.
                if (validationErrors.Any())
                {
                    throw new DetailedValidationException(validationErrors);
                }

                IProperty propertyValue;

                // Multilingual fields are stored per product description and culture, and other
                // fields per product. In both cases an existing row is reused and a new one is
                // created only when none matches.
                if (productDefinitionField.Multilingual)
                {
                    if (cultureCode == null)
                    {
                        throw new System.ComponentModel.DataAnnotations.ValidationException("cultureCode must be given when updating multilingual properties");
                    }

                    // The lookup matches the field GUID, the product and the culture. A new
                    // property is attached to this product's description for the culture, which is
                    // null if no such description exists.
                    propertyValue = ProductDescriptionPropertyRepository.SingleOrDefault(pp => pp.ProductDefinitionField.Guid == guid && pp.ProductDescription.Product == product && pp.ProductDescription.CultureCode == cultureCode) ?? new ProductDescriptionProperty
                    {
                        Guid = Guid.NewGuid(),
                        ProductDescription = ProductDescriptionRepository.SingleOrDefault(x => x.Product == product && x.CultureCode == cultureCode),
                        ProductDefinitionField = productDefinitionField
                    };
                }
                else
                {
                    propertyValue = ProductPropertyRepository.SingleOrDefault(pp => pp.ProductDefinitionField.Guid == guid && pp.Product == product) ?? new ProductProperty
                    {
                        Product = product,
                        Guid = Guid.NewGuid(),
                        ProductDefinitionField = productDefinitionField
                    };
                }

                UpdatePropertyValue(value, selected, propertyValue, productDefinitionField);

                // The save goes to whichever repository matches the concrete property type chosen
                // above.
                if (propertyValue is ProductDescriptionProperty)
                {
                    ProductDescriptionPropertyRepository.Save((ProductDescriptionProperty)propertyValue);
                }
                else
                {
                    ProductPropertyRepository.Save((ProductProperty)propertyValue);
                }
            }
        }

        /// <summary>
        /// Stores a property's value as one string. A scalar value wins over selections, and
        /// otherwise the selected items are joined with '|'. Example: value "abc" with selected
        /// ["x"] stores "abc"; value null with selected ["x","y"] and no mapping stores "x|y".
        /// </summary>
        protected virtual void UpdatePropertyValue(
            JToken value,
            JArray selected,
            IProperty propertyValue,
            ProductDefinitionField definitionField)
        {
            // This branch runs only when both are null. From
            // UpdateAndValidateUserDefinedProperties, selected is never null, so that caller falls
            // through to the join instead.
            if (value == null && selected == null)
            {
                // if there is no value, just insert an empty string.
                propertyValue.SetValue("");
                return;
            }

            IEnumerable<string> selectedValues = (selected == null) ? new string[0] : selected.Select(token => token.ToString());

            string dataTypeEditor = definitionField.DataType.GetProperty("Editor").GetValue<string>();

            // For selector editors, the selected entries are lowercase GUID strings. They are
            // turned into the matching enum values, in the data type's enum order.
            if (Constants.Editors.SelectorEditors.Contains(dataTypeEditor))
            {
                selectedValues =
                    definitionField.DataType.DataTypeEnums.Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower()))
                        .Select(e => e.Value);
            }

            // The definition picker maps the selected GUIDs to data type names, ordered by
            // TypeName.
            if(dataTypeEditor == Constants.Editors.DefinitionPickerEditor)
            {
                selectedValues =
                    DataType.All().OrderBy(dt => dt.TypeName).ToList().Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())).Select(e => e.TypeName).ToList();
            }

            // The definition type picker maps the selected GUIDs to the names of data type
            // definitions, ordered by SortOrder.
            if (dataTypeEditor == Constants.Editors.DefinitionTypePickerEditor)
            {
                selectedValues =
                    
                    EntitiesV2.Definition.Find(x => x.DefinitionType.DefinitionTypeId == Constants.Definitions.DataTypeDefinitionTypeId).Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())).OrderBy(x => x.SortOrder).Select(d => d.Name);
            }
            propertyValue.SetValue((value != null ? value.ToString() : String.Join('|'.ToString(), selectedValues)));
        }

        /// <summary>
        /// Writes the pair's token back to JSON text and parses it again with
        /// DateParseHandling.None. Date-like strings then come back as string tokens rather than
        /// Date tokens, so ToString later gives the sent text rather than a reformatted DateTime.
        /// </summary>
        protected virtual JToken GetUnparsedValue(KeyValuePair<string, JToken> pair)
        {
            using (
                var reader =
                    new StringReader(pair.Value.ToString().Trim())
                        {
                        })
            using (var jsonRead = new JsonTextReader(reader))
            {
                jsonRead.DateParseHandling = DateParseHandling.None;
                return JToken.ReadFrom(jsonRead);
            }
        }

        [HttpDelete]
        [Route("{productGuid:guid}")]
        public IHttpActionResult DeleteProduct([FromUri] Guid productGuid)
        {
            try
            {
                // Loading and the access check happen before the pipeline runs. A missing or
                // inaccessible product never reaches DeleteProduct.
                Product product = LoadAndAuthorizeProduct(productGuid);

                DeleteProductPipeline.Execute(product);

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

        /// <summary>
        /// Throws NotFoundException when no product has the GUID, and UnauthorizedException when
        /// the security service denies access to the product itself. The callers' catch blocks turn
        /// these into 404 and 401.
        /// </summary>
        protected virtual Product LoadAndAuthorizeProduct(Guid productGuid)
        {
            Product product = ProductRepository.SingleOrDefault(x => x.Guid == productGuid);

            if (product == null)
            {
                throw new NotFoundException(string.Format("Product with GUID {0} not found", productGuid));
            }

            if (!SecurityService.UserCanAccess(product))
            {
                throw new UnauthorizedException("Current user is not allowed to access this product");
            }

            return product;
        }

        /// <summary>
        /// Takes the newest ModifiedOn across product definitions, data types and price groups, so
        /// a change to any of them changes the cache date of FullDefinitions. Max throws if any of
        /// the three sets is empty.
        /// </summary>
        protected virtual DateTime GetLastModifiedDate()
        {
            DateTime productDefinitionModified = ProductDefinitionRepository.Select().Max(productDefinition => productDefinition.ModifiedOn);

            DateTime dataTypeModified = DataTypeRepository.Select().Max(dataType => dataType.ModifiedOn);

            DateTime priceGroupModified = PriceGroupRepository.Select().Max(priceGroup => priceGroup.ModifiedOn);

            var lastModified = new[] { productDefinitionModified, dataTypeModified, priceGroupModified }.Max();

            // The millisecond component is subtracted because HTTP date headers carry whole
            // seconds. Example: 12:00:05.730 becomes 12:00:05, which lets a returned
            // If-Modified-Since of 12:00:05 compare as equal.
            return DateTime.SpecifyKind(lastModified, DateTimeKind.Utc).AddMilliseconds(-lastModified.Millisecond);
        }

        /// <summary>
        /// Builds one dictionary per definition and appends it to productMetadata. It returns that
        /// same list, and FullDefinitions ignores the return value.
        /// </summary>
        public virtual object AddPropertiesForDefinition(List<object> productMetadata, ProductDefinitionsAndDefinitionFieldsQueryResult.Item definition)
        {
            // The "Definition" entry comes first and carries the definition's own GUID, so the
            // client's picker can preselect it.
            var productDefinition = new Dictionary<string, object>
            {
                {"Definition", new { Guid = definition.DefinitionGuid, Name = "Definition", Placeholder = "Select definition", Validation = new Validation() {Required = true}, Editor = "DefinitionPicker"}}
            };

            
            foreach (ProductDefinitionsAndDefinitionFieldsQueryResult.DefinitionField definitionField in definition.DefinitionFields)
            {
                var def = new DefinitionField();

                def.Editor = definitionField.Editor;
                def.Label = definitionField.Label;
                def.Multilingual = definitionField.Multilingual;
                def.Description = definitionField.Description;
                def.Validation = new Validation
                {
                    Required = definitionField.Required,
                    Regex = definitionField.ValidationExpression
                };
                def.Guid = definitionField.DefinitionFieldGuid;
                // An empty list is assigned rather than leaving Options null, so every field is
                // sent with an options array.
                if (definitionField.Options.Any())
                {
                    def.Options = definitionField.Options.Select(x => new Option
                    {
                        Guid = x.Guid,
                        Label = x.Label
                    }).ToList();
                }
                else
                {
                    def.Options = new List<Option>();
                }
                
                // Fields are keyed by name, so two fields with the same name keep only the last
                // one.
                productDefinition[definitionField.Name] = def;
            }
            
            // Shared fields are written after the definition's own fields. They replace any user
            // field with the same key, such as "Name" or "Sku".
            AddSharedDefinitionFieldsToDefinition(productDefinition);

            productMetadata.Add(productDefinition);
            
            return productMetadata;
        }

        /// <summary>
        /// Adds the metadata for built-in fields and price groups to one definition's dictionary.
        /// The GUIDs match those used by AddBuiltInProperties so values and metadata pair up.
        /// </summary>
        public virtual void AddSharedDefinitionFieldsToDefinition(Dictionary<string, object> definition)
        {
            definition["Name"] = new DefinitionField
            {
                Label = "Name",
                Placeholder = "Enter name",
                Validation = new Validation {Required = true},
                Guid = Guid.Parse("55186BED-95A1-4D23-BEC7-E1DE23F8D67A"),
                Editor = "shortText"
            };
            definition["Sku"] = new DefinitionField
            {
                Label = "SKU",
                Placeholder = "Enter SKU",
                Validation = new Validation {Required = true},
                Guid = Guid.Parse("AB535A25-1570-44AA-A51C-3E67D9D0077B"),
                Editor = "shortText"
            };
            definition["DisplayOnWebsite"] = new DefinitionField
            {
                Label = "Display on site",
                Placeholder = "Display on site?",
                Validation = new Validation(),
                Guid = Guid.Parse("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C"),
                Editor = "boolean"
            };
            definition["ThumbnailImage"] = new DefinitionField
            {
                Label = "Thumbnail",
                Placeholder = "Thumbnail image",
                Validation = new Validation(),
                Guid = Guid.Parse("F883CDB2-8B39-4F60-A0F7-93F30649A25B"),
                Editor = "media"
            };
            definition["PrimaryImage"] = new DefinitionField
            {
                Label = "Image",
                Placeholder = "Primary image",
                Validation = new Validation(),
                Guid = Guid.Parse("CCCB90B7-1870-42A5-8D54-652E29F40F79"),
                Editor = "media"
            };
            definition["Rating"] = new DefinitionField
            {
                Label = "Rating",
                Placeholder = "Enter Rating",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("C2DAC463-7E87-4F55-992A-882545B85698"),
                Editor = "number"
            };
            definition["CreatedBy"] = new DefinitionField
            {
                Label = "Created By",
                Placeholder = "Created By",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("4CDE8650-2221-43A9-8EA2-6545A802DA8D"),
                Editor = "shortText"
            };
            definition["ModifiedBy"] = new DefinitionField
            {
                Label = "Modified By",
                Placeholder = "Modified By",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("28E6357A-30AC-42F4-9D8C-696F8615F19D"),
                Editor = "shortText"
            };
            definition["CreatedOn"] = new DefinitionField
            {
                Label = "Created On",
                Placeholder = "Created On",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("F85B428B-6604-47E1-8934-0EFF4C560423"),
                Editor = "DateTime"
            };
            definition["ModifiedOn"] = new DefinitionField
            {
                Label = "Modified On",
                Placeholder = "Modified On",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("A0D1733C-E472-4A6A-B905-BBECF2EA767B"),
                Editor = "DateTime"
            };
            // The three description fields are marked multilingual because Update stores them on
            // the product description for the request culture.
            definition["DisplayName"] = new DefinitionField
            {
                Label = "Display Name",
                Placeholder = "Display Name",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("B2D789D8-1F38-4752-83C7-528E74DBCE5B"),
                Editor = "shortText",
                Multilingual = true
            };
            definition["ShortDescription"] = new DefinitionField
            {
                Label = "Short description",
                Placeholder = "Short description",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("F3CF5A7F-324C-4A71-AC18-1808993D41A5"),
                Editor = "longText",
                Multilingual = true
            };

            definition["LongDescription"] = new DefinitionField
            {
                Label = "Long description",
                Placeholder = "Long description",
                Validation = new Validation {Required = false},
                Guid = Guid.Parse("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D"),
                Editor = "richText",
                Multilingual = true
            };

            // Only price groups that are not deleted are listed. Each one appears as a "Price"
            // field keyed by its name and carries its currency's ISO code.
            IQueryable<PriceGroup> priceGroups = PriceGroupRepository.Select(priceGroup => !priceGroup.Deleted);
            var priceGroupsNamesAndGuids = priceGroups.Select(priceGroup => new { priceGroup.Name, priceGroup.Guid, PlaceHolder = priceGroup.Description, priceGroup.Currency.ISOCode });

            foreach (var priceGroup in priceGroupsNamesAndGuids)
            {
                // Access is checked per price group GUID, so users see only the price groups they
                // may access. A price group whose name matches an existing key, or another group's
                // name, replaces that entry.
                if (SecurityService.UserCanAccess(priceGroup.Guid))
                {
                    definition[priceGroup.Name] = new
                    {
                        priceGroup.Name,
                        priceGroup.Guid,
                        Placeholder = priceGroup.PlaceHolder,
                        Validation = new Validation { Required = false },
                        ISOCode = priceGroup.ISOCode,
                        Editor = "Price"
                    };
                }
            }

        }
    }
}
