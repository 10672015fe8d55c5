/*
 * Handles updates to a product's built-in and user-defined properties and deletes products for the
 * v2 product API. Built-in fields are read from a request dictionary keyed by JSON property name
 * and written onto the product. The validator results are then mapped to per-field error lists for
 * one culture. User-defined properties are checked field by field and saved either as a
 * culture-specific description property or as a product-wide property. Deletion loads the product,
 * checks access, runs the delete pipeline and turns not-found and permission exceptions into HTTP
 * error responses.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.Http;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FluentValidation;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Exceptions;
using ZenvaLix.Security;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Validators;
using FluentValidation.Results;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Attributes;
using ValidationException = ZenvaLix.Exceptions.ValidationException;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    public partial class ProductController : ApiController
    {
        /// <summary>
        /// Collects the catalogs reachable through the product's category relations, using the
        /// parent's relations for a variant. It then requires at least one catalog the user can
        /// access and at least one the user can edit. A product with no category relations yields
        /// no catalogs, so the first check fails and the access exception is thrown.
        /// </summary>
        private void AssertAccess(Product product)
        {
            IEnumerable<ProductCatalog> catalogs;

            if (product.IsVariant)
            {
                // Distinct makes a catalog reached through several categories appear only once in
                // the permission checks.
                catalogs = product.ParentProduct.CategoryProductRelations.Select(relation => relation.Category.ProductCatalog).Distinct().ToArray();
            }
            else
            {
                catalogs = product.CategoryProductRelations.Select(relation => relation.Category.ProductCatalog).Distinct().ToArray();
            }

            // The access check runs before the edit check, so a user who cannot see any catalog
            // gets the access message rather than the edit message.
            if (!catalogs.Any(catalog => SecurityService.UserCanAccess<ProductCatalog>(catalog)))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog.");
            }

            if (!catalogs.Any(catalog => SecurityService.CanEditProduct(catalog)))
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to edit product " + product.Name + ".");
            }
        }

        /// <summary>
        /// Each key is paired with a setter that writes its token onto the product or its
        /// culture-specific description. The whole set of keys is processed before
        /// ValidateBuiltInProperties checks the result.
        /// </summary>
        protected virtual void UpdateBuiltInProperties(Product product, string cultureCode, Dictionary<string, JToken> request)
        {
            request.Consume("sku", token => product.Sku = token.ToString());
            request.Consume("variantSku", token => product.VariantSku = token.ToString());
            request.Consume("name", token => product.Name = token.ToString());
            // A JSON null casts to a null bool?, which is stored as false rather than left
            // unchanged.
            request.Consume("displayOnWebsite", token => product.DisplayOnSite = (bool?)token ?? false);
            request.Consume("thumbnailImage", token => product.ThumbnailImageMediaId = MediaHelper.GetMediaIdFromMediaPickerField(token));
            request.Consume("primaryImage", token => product.PrimaryImageMediaId = MediaHelper.GetMediaIdFromMediaPickerField(token));
            // A well-formed GUID that matches no definition keeps the current definition. A string
            // that is not a GUID makes the Guid constructor throw FormatException.
            request.Consume("definition", token => product.ProductDefinition = ProductDefinition.SingleOrDefault(d => d.Guid == new Guid(token.ToString())) ?? product.ProductDefinition);

            // Display name and both descriptions are passed the culture code, because they are
            // stored per culture rather than on the product row.
            request.Consume("displayName", token => UpdateDisplayName(token, product, cultureCode));
            request.Consume("shortDescription", token => UpdateShortDescription(token, product, cultureCode));
            request.Consume("longDescription", token => UpdateLongDescription(token, product, cultureCode));
        }

        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(Product product, string cultureCode)
        {
            // Variants and ordinary products are checked by different validators, and both results
            // go through the same culture-aware mapping.
            ValidationResult result =
                product.IsVariant
                ? VariantValidator.Validate(product)
                : ProductValidator.Validate(product);

            return MapValidationErrors(cultureCode, result);
        }

        /// <summary>
        /// Failures that carry a ProductDescriptionValidator.CustomState belong to one culture's
        /// description. They are kept only when that culture equals cultureCode, and they are keyed
        /// by the state's property name. All other failures are keyed by FluentValidation's
        /// PropertyName. For example, a description error for "da-DK" is dropped when cultureCode
        /// is "en-US". A valid result returns an empty dictionary.
        /// </summary>
        protected virtual Dictionary<string, List<string>> MapValidationErrors(string cultureCode, ValidationResult result)
        {
            Dictionary<string, List<string>> validationErrors = new Dictionary<string, List<string>>();

            if (!result.IsValid)
            {
                foreach (ValidationFailure error in result.Errors)
                {
                    ProductDescriptionValidator.CustomState customState = (ProductDescriptionValidator.CustomState)error.CustomState;
                    if (customState != null)
                    {
                        if (customState.cultureCode == cultureCode)
                        {
                            validationErrors.CollectForKey(customState.propertyName, error.ErrorMessage);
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
        /// Each entry maps a field name to an object with a "guid", an optional "selected" array
        /// and a "value". Fields are validated and saved one at a time. On the first entry that
        /// leaves any error in validationErrors, including errors passed in by the caller, the
        /// method returns at once. Entries handled before that point have already been saved.
        /// </summary>
        protected virtual Dictionary<string, List<string>> UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, JToken> data, Product product, Dictionary<string, List<string>> validationErrors)
        {
            foreach (var keyValue in data)
            {
                var fieldName = keyValue.Key;                
                // A missing "guid" or a non-GUID string throws here, before any validation of the
                // entry.
                var guid = new Guid(keyValue.Value["guid"].ToString());
                
                // When "selected" is absent it becomes an empty array, so selected is never null
                // when it reaches UpdatePropertyValue from this method.
                var selected = keyValue.Value["selected"] != null ? keyValue.Value["selected"].ToObject<JArray>() : new JArray();

                // The entry is re-parsed instead of read directly, so that date-like strings stay
                // as their original text rather than becoming DateTime tokens.
                var unparsedValue = GetUnparsedValue(keyValue);
                var value = unparsedValue["value"];

                // Single throws unless exactly one field of the product's definition has this
                // GUID.
                var definitionField = product.ProductDefinition.GetDefinitionFields().OfType<ProductDefinitionField>().Single(
                    f => f.Guid == guid);

                // A required field fails only when both the value is null or empty and nothing is
                // selected. A selection alone satisfies it.
                if (!definitionField.DataType.Nullable) 
                {
                    if (value == null || value.ToString() == string.Empty)
                    {
                        if (!selected.Any())
                        {
                            validationErrors.CollectForKey(fieldName, $"'{fieldName}' must have a value");
                        }
                    }
                }
                // The pattern is applied only when one is set and regex validation is switched on
                // for the data type.
                if (!string.IsNullOrWhiteSpace(definitionField.DataType.ValidationExpression) && definitionField.DataType.RegexValidationEnabled
                    && !new Regex(definitionField.DataType.ValidationExpression).IsMatch(value.ToString()))
                {
                    validationErrors.CollectForKey(fieldName, $"'{fieldName}' does not have a valid format");
                }

                if (validationErrors.Any())
                {
                    return validationErrors;
                }

                if (definitionField.Multilingual)
                {
                    // Multilingual values are stored per culture, so they cannot be saved without
                    // a culture code.
                    if (cultureCode == null)
                    {
                        throw new ValidationException("cultureCode must be given when updating multilingual properties");
                    }
                    // Reuses the existing property for this field, product and culture if there is
                    // one. Otherwise a new property is attached to the product's existing
                    // description for that culture, or to a new description whose display name
                    // defaults to the product name.
                    var propertyValue = ProductDescriptionPropertyRepository
                                            .SingleOrDefault(pp =>
                                                pp.ProductDefinitionField.Guid == guid &&
                                                pp.ProductDescription.Product == product &&
                                                pp.ProductDescription.CultureCode == cultureCode)
                                        ?? new ProductDescriptionProperty
                                        {
                                            Guid = Guid.NewGuid(),
                                            ProductDescription = ProductDescriptionRepository.SingleOrDefault(x => x.Product == product && x.CultureCode == cultureCode) ?? new ProductDescription
                                            {
                                                Product = product,
                                                CultureCode = cultureCode,
                                                DisplayName = product.Name

                                            },
                                            ProductDefinitionField = definitionField
                                        };

                    UpdatePropertyValue(value, selected, propertyValue, definitionField);
                    ProductDescriptionPropertyRepository.Save(propertyValue);
                }
                else
                {
                    // Non-multilingual values have one row per product and field, created on first
                    // save.
                    var propertyValue = ProductPropertyRepository
                        .SingleOrDefault(pp =>
                            pp.ProductDefinitionField.Guid == guid &&
                            pp.Product == product)
                                        ?? new ProductProperty
                                        {
                                            Product = product,
                                            Guid = Guid.NewGuid(),
                                            ProductDefinitionField = definitionField
                                        };

                    UpdatePropertyValue(value, selected, propertyValue, definitionField);
                    ProductPropertyRepository.Save(propertyValue);
                }
            }
            return validationErrors;
        }

        /// <summary>
        /// A non-null value always wins over the selection. Otherwise the selected GUID strings are
        /// turned into a stored string, and the editor decides which names they map to and which
        /// separator joins them. For example, two selected enum GUIDs whose enums have values "Red"
        /// and "Blue" become "Red|Blue", in DataTypeEnums order.
        /// </summary>
        protected virtual void UpdatePropertyValue(JToken value, JArray selected, IProperty propertyValue, ProductDefinitionField definitionField)
        {
            if (value == null && selected == null)
            {
                propertyValue.SetValue(string.Empty);
                return;
            }

            var selectedIds = selected?.Select(token => token.ToString()) ?? new string[0];
            // The data type's Editor property names the editor; when it is null, the data type's
            // definition name is used instead.
            var editor = definitionField.DataType.GetProperty("Editor").GetValue<string>() ?? definitionField.DataType.DefinitionName;

            if (Constants.Editors.SelectorEditors.Contains(editor))
            {
                // Matching compares each enum GUID's lower-case text with the selected strings
                // exactly. Upper-case GUIDs in the request therefore select nothing.
                selectedIds =
                    definitionField.DataType.DataTypeEnums.Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower())).Select(
                        e => e.Value);
            }

            if (editor == Constants.Editors.DefinitionPickerEditor)
            {
                // For the definition picker, the stored text is the names of the selected data
                // types, sorted by type name.
                selectedIds =
                    DataType.All()
                        .OrderBy(dt => dt.TypeName)
                        .ToList()
                        .Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower()))
                        .Select(e => e.TypeName)
                        .ToList();
            }

            if (editor == Constants.Editors.DefinitionTypePickerEditor)
            {
                // Only definitions of the data-type definition type can be selected here, and
                // their names are stored in SortOrder.
                selectedIds =
                    Definition.Find(x => x.DefinitionType.DefinitionTypeId == Constants.Definitions.DataTypeDefinitionTypeId)
                              .Where(e => selected.ToList().Contains(e.Guid.ToString().ToLower()))
                              .OrderBy(x => x.SortOrder)
                              .Select(d => d.Name);
            }

            // Media and content editors join with commas, while every other editor joins with a
            // pipe.
            if (Constants.Editors.MediaEditors.Contains(editor))
            {
                propertyValue.SetValue(value != null ? value.ToString() : string.Join(','.ToString(), selectedIds));
            }
            else if (Constants.Editors.ContentEditors.Contains(editor))
            {
                propertyValue.SetValue(value != null ? value.ToString() : string.Join(','.ToString(), selectedIds));
            }
            else
            {
                propertyValue.SetValue(value != null ? value.ToString() : string.Join('|'.ToString(), selectedIds));
            }
        }

        protected virtual JToken GetUnparsedValue(KeyValuePair<string, JToken> pair)
        {
            // The token is serialized back to text and parsed again with date parsing turned off.
            using (var textReader = new System.IO.StringReader(pair.Value.ToString().Trim()))
            using (var reader = new JsonTextReader(textReader) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.ReadFrom(reader);
            }
        }

        /// <summary>
        /// The route constraint accepts only GUID-shaped segments. A missing product becomes 404, a
        /// denied user becomes 401, and any other exception is left to propagate.
        /// </summary>
        [HttpDelete, Route("{productGuid:guid}")]
        public IHttpActionResult DeleteProduct([FromUri] Guid productGuid)
        {
            try
            {
                var product = LoadAndAuthorizeProduct(productGuid);
                DeleteProductPipeline.Execute(product);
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

        /// <summary>
        /// Only product-level access is checked here. The catalog edit permission used by
        /// AssertAccess is not part of this check.
        /// </summary>
        protected virtual Product LoadAndAuthorizeProduct(Guid productGuid)
        {
            var product = ProductRepository.SingleOrDefault(x => x.Guid == productGuid);
            if (product == null)
            {
                throw new NotFoundException($"Product with GUID {productGuid} not found");
            }

            if (!SecurityService.UserCanAccess<Product>(product))
            {
                throw new UnauthorizedException($"Current user does not have sufficient permissions to access product {product.Name}");
            }

            return product;
        }
    }
}
