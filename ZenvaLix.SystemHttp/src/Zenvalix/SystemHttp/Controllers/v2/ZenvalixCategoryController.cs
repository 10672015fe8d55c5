/*
 * Serves the category endpoints of a catalog web API. It lists child categories and a category's
 * products, reads and patches one category, creates and deletes categories, and adds or removes
 * products. Each action runs its body inside TranslatingExceptionToHttpStatus or its async form
 * from the base controller, so the NotFound, Unauthorized and validation exceptions thrown here
 * become responses there. Read paths build JSON in layers on dynamic objects: built-in fields,
 * then user-defined properties, then prices for products. Write paths load the category, check the
 * user can access its product catalog, apply the changes and persist them through named pipelines.
 * Every collaborator is resolved from ObjectFactory on each property read.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Impl;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.SystemHttp.Validators;

namespace ZenvaLix.SystemHttp.Controllers.v2 {
    /// <summary>
    /// Every action requires an authenticated user and runs with the user's culture applied, under
    /// the v2 categories route prefix.
    /// </summary>
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/categories")]
    public class ZenvalixCategoryController : ZenvalixApiBaseController {
        /// <summary>
        /// Returns one page of the direct child categories of the given category, in the current
        /// user's culture.
        /// </summary>
        [HttpGet]
        [Route("{categoryGuid:guid}/categories")]
        public async Task<IHttpActionResult> GetCategories([FromUri]Guid categoryGuid, int? limit = 30, int? startAt = default(int?)) {
            // The body returns a ResponseMessageResult because the total count must be added as a
            // header, which a plain Json result does not allow.
            return await TranslatingExceptionToHttpStatusAsync(async () => {
                CategoriesQueryResult result;
                // The culture comes from the user's settings here, unlike the other read
                // endpoints, which take it from the route.
                string cultureCode = UserService.GetCurrentUserCulture().ToString();
                // The parent lookup and the children query share one transaction scope, and
                // Complete is called only after both succeed.
                using (var scope = new System.Transactions.TransactionScope()) {
                    // First throws when no category has this GUID, so an unknown parent becomes an
                    // error through the exception translator rather than an empty list.
                    var parent = CategoryRepository.Select(x => x.Guid == categoryGuid).First();
                    if (!SecurityService.UserCanAccess(parent.ProductCatalog)) {
                        throw new UnauthorizedException(
                            $"Current user does not have sufficient permissions to access product catalog: {parent.ProductCatalog.Name}. "
                        );
                    }

                    // Paging defaults: limit 30 and start index 0. For example, startAt=60 with no
                    // limit asks for items 60 to 89 of the children.
                    result = CategoriesQuery.Execute(new CategoriesQueryArgs {
                        CultureCode = cultureCode,
                        ProductCatalogId = parent.ProductCatalog.ProductCatalogId,
                        ParentCategoryId = parent.CategoryId,
                        Limit = limit.GetValueOrDefault(30),
                        StartIndex = startAt.GetValueOrDefault()
                    });

                    scope.Complete();
                }

                // ExecuteAsync turns the Json result into an HttpResponseMessage now, so headers
                // can be added before returning it.
                var json = await Json(result.Items.Select(item => new GetCategoriesResponse {
                    Guid = item.Guid,
                    Name = item.DisplayName,
                    SortOrder = item.SortOrder,
                    HasChildren = item.HasChildren,
                    NodeType = "productCategory"
                })).ExecuteAsync(default(System.Threading.CancellationToken));

                // X-total-count carries the number of children across all pages, so the client can
                // page even though the body holds only up to limit items.
                json.Headers.Add("X-total-count", result.TotalCount.ToString());

                return new ResponseMessageResult(json);
            });
        }

        /// <summary>
        /// Returns the edit form model for one category in the given culture: its built-in fields,
        /// plus user-defined properties when the category has a definition.
        /// </summary>
        [HttpGet]
        [Route("{categoryGuid:guid}/{cultureCode}")]
        public IHttpActionResult CategoryDetails([FromUri]Guid categoryGuid, [FromUri]string cultureCode) {
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() => {
                // This lookup does not filter out deleted categories, unlike
                // LoadAndAuthorizeCategory, and First throws when the GUID is unknown.
                var category = CategoryRepository.Select(x => x.Guid == categoryGuid).First();
                if (!SecurityService.UserCanAccess(category.ProductCatalog)) {
                    throw new UnauthorizedException(
                        $"Current user does not have sufficient permissions to access product catalog: {category.ProductCatalog.Name}."
                    );
                }
                var categoryPropertiesQueryArgs = new CategoryBuiltInPropertiesQueryArgs {
                    CategoryGuid = categoryGuid,
                    CultureCode = cultureCode
                };

                var categoryBuiltInPropertiesQueryResult = CategoryPropertiesQuery.Execute(categoryPropertiesQueryArgs);
                // A null query result is answered with status 500 carrying a "not found" message,
                // not with 404.
                if (categoryBuiltInPropertiesQueryResult == null) {
                    return new ResponseMessageResult(
                        Request.CreateErrorResponse(
                            HttpStatusCode.InternalServerError,
                            $"Category with GUID {categoryGuid} not found"
                        )
                    );
                }

                // The result is dynamic so that AddUserDefinedProperties can add keys named after
                // user-defined properties to it.
                dynamic categoryDetails = GetBuiltInProperties(categoryBuiltInPropertiesQueryResult, categoryGuid);

                // User-defined properties hang off the definition, so a category without one gets
                // only its built-in fields.
                if (categoryBuiltInPropertiesQueryResult.Definition != null) {
                    AddUserDefinedProperties(categoryDetails, categoryGuid, cultureCode);
                }

                return Json(categoryDetails, ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// PipelineFactory.Create is called on every read of these three properties. Each pipeline
        /// is looked up by its name.
        /// </summary>
        public IPipeline<EntitiesV2.Category> DeleteCategoryPipeline => PipelineFactory.Create<EntitiesV2.Category>("DeleteCategory");
        public IPipeline<EntitiesV2.Product> SaveProductPipeline => PipelineFactory.Create<EntitiesV2.Product>("SaveProduct");
        public IPipeline<EntitiesV2.Category> SaveCategoryPipeline => PipelineFactory.Create<EntitiesV2.Category>("SaveCategory");

        /// <summary>
        /// Adds one key per price group to each product object, named after the price group,
        /// holding the unit price, group GUID and minimum quantity. It needs Meta already set on
        /// each product, because products are matched to prices through Meta.Guid.
        /// </summary>
        private void AddPrices(dynamic productData, IList<ProductBase> products) {
            var priceGroups = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();
            var productGuids = products.Select(x => x.Guid).ToList();

            // With no price groups from SecurityService the products are left unchanged and no
            // price query runs.
            if (!priceGroups.Any()) return;

            // Only prices for a minimum quantity of 1 are requested.
            var prices = ProductsUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs {
                ProductGuids = productGuids,
                PriceGroupGuids = priceGroups,
                MinimumQuantity = 1
            }).Items;

            // Grouping by product GUID gives one group per product, so SingleOrDefault at most
            // finds one group. A product with no prices gets no price keys.
            var productGroups = prices.GroupBy(x => x.ProductGuid).ToList();
            // manipulate each product
            foreach (var expandoProduct in productData) {
                var dict = expandoProduct as IDictionary<string, object>;
                var productSpecificPrices = productGroups.SingleOrDefault(x => x.Key == expandoProduct.Meta.Guid);
                if (productSpecificPrices != null) {
                    foreach (var price in productSpecificPrices) {
                        // Example: a product with prices in groups "Retail" and "Trade" gains keys
                        // "Retail" and "Trade". Because this is a plain dictionary assignment made
                        // after the other fields, a group name equal to an existing key replaces
                        // that key's value.
                        dict[price.PriceGroupName] = new { price.UnitPrice, price.PriceGroupGuid, price.MinimumQuantity };
                    }
                }
            }
        }

        /// <summary>
        /// Adds each dynamic property to the product dictionary under the property's Name. The
        /// value is an object carrying the definition field GUID and Value, plus Selected, Url,
        /// Name and NodeType for media, content and selector editors.
        /// </summary>
        protected virtual void AddProperties(object productData, List<DynamicPropertyBase> items) {
            var dictionary = productData as IDictionary<string, object>;
            foreach (var dynamicProperty in items) {
                dynamic expando = new ExpandoObject();
                expando.Guid = dynamicProperty.DefinitionFieldGuid;
                // Media values are comma-separated ids. Only the first id is looked up for the
                // preview, but all ids go into Selected.
                if (Constants.Editors.MediaEditors.Contains(dynamicProperty.Editor)) {
                    var mediaValues = dynamicProperty.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var media = ImageService.GetImage(mediaValues.FirstOrDefault());

                    if (media != null) {
                        expando.Selected = mediaValues.Compact().ToArray();
                        expando.Url = media.Url;
                        expando.Name = media.Name;
                        expando.NodeType = media.NodeType;

                        // Folders and files get a fixed icon URL in place of the media's own URL.
                        // The null-conditional with "?? false" treats a missing NodeType as
                        // neither.
                        if (media.NodeType?.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase) ?? false) {
                            expando.Url = Constants.ImagePicker.FolderIconUrl;
                        }

                        if (media.NodeType?.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase) ?? false) {
                            expando.Url = Constants.ImagePicker.FileIconUrl;
                        }
                    }
                    else {
                        // When the first media id resolves to nothing, Selected is emptied even if
                        // the value held several ids.
                        expando.Selected = new string[] { };
                    }
                }

                // Content editors are skipped for an empty value. Otherwise Selected is set from
                // the split ids even when the content lookup fails, and only Name and Url depend
                // on it.
                if (Constants.Editors.ContentEditors.Contains(dynamicProperty.Editor) && !string.IsNullOrEmpty(dynamicProperty.Value)) {
                    var contentValue = dynamicProperty.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var content = ContentService.GetContent(contentValue.FirstOrDefault());

                    if (content != null) {
                        expando.Name = content.Name;
                        expando.Url = content.Url;
                    }

                    expando.Selected = contentValue.Compact().ToArray();
                }

                if (Constants.Editors.BooleanEditor == dynamicProperty.Editor) {
                    // Boolean values are stored as strings. Only the exact text "True" gives true,
                    // so "true", "1" or null all give false.
                    expando.Value = dynamicProperty.Value == "True";
                }
                else {
                    expando.Value = dynamicProperty.Value;
                }

                if (Constants.Editors.SelectorEditors.Contains(dynamicProperty.Editor)) {
                    // For selector editors the property's own Selected list replaces any Selected
                    // set above.
                    expando.Selected = dynamicProperty.Selected;
                }

                // Properties sharing a Name overwrite each other, and the last one in the list
                // wins.
                dictionary[dynamicProperty.Name] = expando;
            }
        }

        /// <summary>
        /// Sets each built-in product field as an object holding the value and a fixed GUID, so
        /// every response labels the same field with the same GUID. In each anonymous object the
        /// value member takes the field's name, for example Sku becomes { Sku, Guid }.
        /// </summary>
        public virtual void AddBuiltInProperties(dynamic product, ProductBase item) {
            product.Sku = new {
                item.Sku,
                Guid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B")
            };
            product.Name = new {
                item.Name,
                Guid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A")
            };
            product.DisplayName = new {
                item.DisplayName,
                Guid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B")
            };
            product.CreatedBy = new {
                item.CreatedBy,
                Guid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D")
            };
            product.CreatedOn = new {
                item.CreatedOn,
                Guid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423")
            };
            product.ModifiedBy = new {
                item.ModifiedBy,
                Guid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D")
            };
            product.ModifiedOn = new {
                item.ModifiedOn,
                Guid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B")
            };
            // The product GUID is exposed as Value, because an anonymous type cannot hold two
            // members named Guid.
            product.Guid = new {
                Value = item.Guid,
                Guid = new Guid("267C422B-A632-4D2C-9066-5D210C748178")
            };
            product.DisplayOnWebsite = new {
                item.DisplayOnWebsite,
                Guid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C")
            };
            product.SortOrder = new {
                item.SortOrder,
                Guid = new Guid("7FF733F7-689E-416F-95F7-EC4DD179829B")
            };
            product.LongDescription = new {
                item.LongDescription,
                Guid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D")
            };
            product.ShortDescription = new {
                item.ShortDescription,
                Guid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5")
            };
            product.PrimaryImage = new {
                Selected = new[] { item.PrimaryImageId }.CompactStrings().ToArray(),
                item.PrimaryImageName,
                item.PrimaryImageUrl,
                Guid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79")
            };
            product.ThumbnailImage = new {
                Selected = new[] { item.ThumbnailImageId }.CompactStrings().ToArray(),
                item.ThumbnailImageName,
                item.ThumbnailImageUrl,
                Guid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B")
            };
            // Reads item.Definition.Name and Guid, so a product without a definition would throw
            // here. The same fixed GUID is used for the category definition field in
            // GetBuiltInProperties.
            product.Definition = new {
                item.Definition.Name,
                StartSections = new object[] { item.Definition.Guid },
                Guid = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603")
            };
        }

        /// <summary>
        /// Sets product.Meta with the product's GUID, audit fields, definition, node type and a
        /// link to the product edit page.
        /// </summary>
        private void AddMeta(dynamic product, ProductBase item) {
            // Substring(1) drops the first character of the path. For example, a path of "/admin/"
            // and ProductId 42 give "admin/catalog/EditProduct.aspx?id=42".
            var rootNode = PathService.GetPath().Substring(1);
            var editLink = $"{rootNode}catalog/EditProduct.aspx?id={item.ProductId}";
            product.Meta = new {
                Definition = new Models.Definition {
                    Guid = item.Definition.Guid,
                    Name = item.Definition.Name
                },
                item.Guid,
                item.CreatedBy,
                item.CreatedOn,
                item.ModifiedBy,
                item.ModifiedOn,
                NodeType = "product",
                EditLink = editLink
            };
        }

        /// <summary>
        /// Shared guard for the write and product endpoints. It returns the category only if it
        /// exists, is not deleted and its product catalog is accessible to the user.
        /// </summary>
        protected virtual EntitiesV2.Category LoadAndAuthorizeCategory(Guid categoryGuid) {
            // SingleOrDefault also throws if more than one non-deleted category has this GUID.
            var category = CategoryRepository.SingleOrDefault(x => x.Guid == categoryGuid && !x.Deleted);
            if (category == null) {
                throw new NotFoundException($"Category with GUID {categoryGuid} not found.");
            }
            if (!SecurityService.UserCanAccess(category.ProductCatalog)) {
                throw new UnauthorizedException($"Current user does not have sufficient permissions to access product catalog: {category.ProductCatalog.Name}.");
            }
            return category;
        }

        /// <summary>
        /// Builds the typed form model for a category's built-in fields, then converts it to
        /// dynamic so callers can add more keys to it. Name and DisplayName are marked required,
        /// DisplayName and Description are marked multilingual, and Description uses the rich text
        /// editor.
        /// </summary>
        protected virtual dynamic GetBuiltInProperties(CategoryBuiltInPropertiesQueryResult categoryBuiltInPropertiesQueryResult, Guid categoryGuid) {
            var categoryDetails = new CategoryDetails {
                Meta = new MetaData {
                    CreatedBy = categoryBuiltInPropertiesQueryResult.CreatedBy,
                    CreatedOn = categoryBuiltInPropertiesQueryResult.CreatedOn,
                    ModifiedBy = categoryBuiltInPropertiesQueryResult.ModifiedBy,
                    ModifiedOn = categoryBuiltInPropertiesQueryResult.ModifiedOn,
                    Definition = categoryBuiltInPropertiesQueryResult.Definition == null
                        ? null
                        : new Models.Definition {
                            Name = categoryBuiltInPropertiesQueryResult.Definition.Name,
                            Guid = categoryBuiltInPropertiesQueryResult.Definition.Guid
                        },
                    NodeType = "productCategory",
                    EntityGuid = categoryGuid
                },
                Name = new TextProperty {
                    Label = "Name",
                    Placeholder = "Enter name",
                    Validation = new Validation { Required = true },
                    Value = categoryBuiltInPropertiesQueryResult.Name,
                    Guid = new Guid("0897be35-02d3-44f6-ad87-cd23fccc73b2")
                },
                DisplayName = new TextProperty {
                    Label = "Display Name",
                    Value = categoryBuiltInPropertiesQueryResult.DisplayName,
                    Placeholder = "Enter a friendly display name",
                    Validation = new Validation { Required = true },
                    Guid = new Guid("55d9fd88-0c28-442b-a848-b8f2f9228595"),
                    Multilingual = true
                },
                DisplayOnWebsite = new BooleanProperty {
                    Label = "Display on Website",
                    Value = categoryBuiltInPropertiesQueryResult.DisplayOnWebsite,
                    Guid = new Guid("c1754ed7-d0b3-4613-91d2-56ae4f1f5edd")
                },
                Description = new TextProperty {
                    Editor = Constants.Editors.RichText,
                    Label = "Description",
                    Value = categoryBuiltInPropertiesQueryResult.Description,
                    Placeholder = "Enter a description",
                    Validation = new Validation { Required = false },
                    Guid = new Guid("fdc93c85-1612-46b0-a11c-f8f1b4b3f995"),
                    Multilingual = true
                },
                Media = new MediaProperty {
                    Label = "Image",
                    Name = categoryBuiltInPropertiesQueryResult.MediaName,
                    Url = categoryBuiltInPropertiesQueryResult.MediaUrl,
                    Selected = new[] { categoryBuiltInPropertiesQueryResult.MediaId }.CompactStrings().ToArray(),
                    Guid = new Guid("a0351661-4369-4ea2-aea5-1a71e6ab803e")
                }
            };

            // The Definition field is present only when the category has a definition, and then it
            // is required and preselected with that definition's GUID.
            if (categoryBuiltInPropertiesQueryResult.Definition != null) {
                categoryDetails.Definition = new DefinitionProperty {
                    Guid = Guid.Parse("B2E32074-8C38-4159-8F8A-FF2151774603"),
                    Label = "Definition",
                    Placeholder = "Select definition",
                    Validation = new Validation { Required = true },
                    Value = categoryBuiltInPropertiesQueryResult.Definition.Name,
                    Selected = new[] { categoryBuiltInPropertiesQueryResult.Definition.Guid }
                };
            }

            return categoryDetails.ToDynamic();
        }

        /// <summary>
        /// Adds one entry per user-defined category property, keyed by its DisplayName. Each entry
        /// holds its editor, label, value, validation rule and, where the options query returns a
        /// result, options and preview media.
        /// </summary>
        private void AddUserDefinedProperties(dynamic categoryDetails, Guid categoryGuid, string cultureCode) {
            IDictionary<string, object> dict;
            // Assigning the dynamic to IDictionary is checked at runtime, so it works only if
            // ToDynamic returns an object that implements that interface.
            dict = categoryDetails;
            foreach (var dp in DynamicPropertiesService.GetDynamicPropertiesForType("categories", categoryGuid, cultureCode, null, int.MaxValue)) {
                // The property's data type is itself read as dynamic properties. Its entry named
                // "Editor" gives the editor, and Single throws unless exactly one such entry
                // exists.
                var editorGuid = DynamicPropertiesService.GetDynamicPropertiesForType("datatypes", dp.DataTypeGuid, cultureCode, null, int.MaxValue);
                dynamic expando = new ExpandoObject();

                expando.Editor = editorGuid.Single(x => x.DisplayName == "Editor").Value;
                expando.Guid = dp.DefinitionFieldGuid;
                expando.Multilingual = dp.Multilingual;
                expando.Label = dp.DisplayName;
                expando.Description = dp.Description;

                if (expando.Editor == Constants.Editors.BooleanEditor) {
                    expando.Value = dp.Value == "True";
                }
                else {
                    expando.Value = dp.Value;
                }

                expando.Validation = new { dp.Required, ValidationRegex = dp.ValidationExpression };

                // The object is stored before Options and Selected are set. This is still visible
                // in the result because the dictionary holds a reference to the same object.
                dict[dp.DisplayName] = expando;

                // The options query gets the editor, the raw value and the data type, and returns
                // null for editors with nothing to offer. In that case the entry keeps no Options
                // or Selected.
                var optionsAndSelectedValues = OptionsAndSelectedValuesQuery.Execute(new OptionsAndSelectedValuesQueryArgs { Editor = expando.Editor, Value = dp.Value, DataTypeGuid = dp.DataTypeGuid });
                if (optionsAndSelectedValues != null) {
                    expando.Options = optionsAndSelectedValues.Options.Select(r => new Option { Label = r.LocalizedValue, Guid = r.Guid }).ToArray();
                    expando.Selected = optionsAndSelectedValues.Selected.ToArray();

                    expando.Name = optionsAndSelectedValues.PreviewMediaName;
                    expando.Url = optionsAndSelectedValues.PreviewMediaUrl;
                }
            }
        }

        /// <summary>
        /// Runs the category validator and groups the error messages by property name.
        /// </summary>
        protected virtual Dictionary<string, List<string>> ValidateBuiltInProperties(EntitiesV2.Category category, string cultureCode) {
            var validationResult = CategoryValidator.Validate(category);
            var validationErrors = new Dictionary<string, List<string>>();
            if (!validationResult.IsValid) {
                foreach (var validationFailure in validationResult.Errors) {
                    // Failures carrying CategoryDescriptionValidator.CustomState belong to one
                    // culture's description. They are kept, under their own property name, only
                    // when that culture is the requested one, and the continue drops other
                    // cultures' failures.
                    var customState = (CategoryDescriptionValidator.CustomState)validationFailure.CustomState;

                    if (customState != null) {
                        if (customState.cultureCode == cultureCode) {
                            validationErrors.CollectForKey(customState.propertyName, validationFailure.ErrorMessage);
                        }
                        continue;
                    }

                    validationErrors.CollectForKey(validationFailure.PropertyName, validationFailure.ErrorMessage);
                }
            }

            return validationErrors;
        }

        /// <summary>
        /// Applies the built-in fields present in the request. Name and display-on-site are set on
        /// the category, while displayName and description go to the description for cultureCode,
        /// which is created when missing.
        /// </summary>
        protected virtual void UpdateBuiltInProperties(EntitiesV2.Category category, string cultureCode, Dictionary<string, Newtonsoft.Json.Linq.JToken> request) {
            request.Consume("name", delegate (Newtonsoft.Json.Linq.JToken field) {
                category.Name = field["value"].ToString();
            });
            request.Consume("displayName", delegate (Newtonsoft.Json.Linq.JToken field) {
                category
                    .CategoryDescriptions
                    .FindOrCreate(cultureCode, category)
                    .DisplayName = request["displayName"]["value"].ToString();
            });
            request.Consume("displayOnWebsite", delegate (Newtonsoft.Json.Linq.JToken field) {
                category.DisplayOnSite = field["value"].ToObject<bool>();
            });
            request.Consume("description", delegate (Newtonsoft.Json.Linq.JToken field) {
                category
                    .CategoryDescriptions
                    .FindOrCreate(cultureCode, category)
                    .Description = request["description"]["value"].ToString();
            });
            request.Consume("media", delegate (Newtonsoft.Json.Linq.JToken field) {
                // Media keeps only the first selected id. An empty "selected" array clears it to
                // null.
                category.ImageMediaId = field["selected"].FirstOrDefault()?.ToString();
            });
            request.Consume("definition", delegate (Newtonsoft.Json.Linq.JToken field) {
                // The first selected GUID must match exactly one definition, or Single throws.
                category.Definition = DefinitionRepository.Select(x => x.Guid == new Guid(field["selected"][0].ToString())).Single();
            });

            // The deleted flag can be set either way, which UpdateCategory relies on to find and
            // restore a deleted category.
            request.Consume("deleted", delegate (Newtonsoft.Json.Linq.JToken field) {
                category.Deleted = field["value"].ToObject<bool>();
            });
        }

        /// <summary>
        /// Validates and saves each entry of data as a user-defined property of the category's
        /// definition, collecting errors into validationErrors and returning that same dictionary.
        /// Each entry must carry a "guid" that matches exactly one definition field, or the
        /// conversion or Single throws.
        /// </summary>
        protected virtual Dictionary<string, List<string>> UpdateAndValidateUserDefinedProperties(string cultureCode, Dictionary<string, Newtonsoft.Json.Linq.JToken> data, EntitiesV2.Category category, Dictionary<string, List<string>> validationErrors) {
            foreach (var property in data) {
                var key = property.Key;
                var guid = new Guid(property.Value["guid"].ToString());
                var selected = property.Value["selected"] != null ? property.Value["selected"].ToObject<Newtonsoft.Json.Linq.JArray>() : new Newtonsoft.Json.Linq.JArray();
                var value = ZenvaLix.Catalog.Impl.PropertyExtensions.GetUnparsedValue(property)["value"];

                var df = category.Definition.GetDefinitionFields().OfType<EntitiesV2.DefinitionField>().Single(df2 => df2.Guid == guid);
                // A non-nullable data type needs either a non-empty value or at least one selected
                // item.
                if (!df.DataType.Nullable && (value == null || value.ToString() == "") && !selected.Any()) {
                    validationErrors.CollectForKey(key, "'" + key + "' must have a value");
                    continue;
                }
                if (!string.IsNullOrWhiteSpace(df.DataType.ValidationExpression)) {
                    // The regex runs only when the data type has an expression and has regex
                    // validation turned on.
                    if (df.DataType.RegexValidationEnabled && !System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), df.DataType.ValidationExpression)) {
                        validationErrors.CollectForKey(key, "'" + key + "' does not have a valid format");
                        continue;
                    }
                }

                // The check covers built-in errors passed in and earlier entries' errors too. For
                // entries A valid, B empty but required, C valid: A is saved, B records an error,
                // and C returns here without being saved.
                if (validationErrors.Any()) {
                    return validationErrors;
                }

                var propertyCultureCode = cultureCode;
                // Multilingual properties are stored per culture, and all others under a null
                // culture, so one stored row serves every culture.
                if (df.Multilingual) {
                    if (cultureCode == null) {
                        throw new ZenvaLix.Exceptions.ValidationException("cultureCode must be given when updating multilingual properties");
                    }
                }
                else {
                    propertyCultureCode = null;
                }

                // An existing property row for this field, culture and category is updated.
                // Otherwise a new row with a fresh GUID is created.
                var cp = CategoryPropertyRepository.Select(cp2 => cp2.DefinitionField.Guid == guid && cp2.CultureCode == propertyCultureCode && cp2.Category == category).SingleOrDefault();
                if (cp == null) {
                    cp = new EntitiesV2.CategoryProperty {
                        Category = category,
                        Guid = Guid.NewGuid(),
                        CultureCode = propertyCultureCode,
                        DefinitionField = df
                    };
                }

                cp.UpdateValue(value != null ? value.ToString() : null, selected.Select(x => x.ToString()).ToList(), df);

                CategoryPropertyRepository.Save(cp);
            }
            return validationErrors;
        }

        /// <summary>
        /// Returns one page of the category's products in the given culture, each with meta,
        /// built-in fields, user-defined properties and prices, plus a total-count header.
        /// </summary>
        [HttpGet]
        [Route("{categoryGuid:guid}/products/{cultureCode}")]
        public async Task<IHttpActionResult> GetProducts([FromUri] Guid categoryGuid, [FromUri] string cultureCode, int? limit = 30, int? startAt = default(int?), string sort = "") {
            return await TranslatingExceptionToHttpStatusAsync(async () => {
                // Called only for its checks: it throws when the category is missing, deleted or
                // not accessible.
                LoadAndAuthorizeCategory(categoryGuid);

                var productsBuiltInPropertiesQueryResult = ProductsQuery.Execute(new ProductsBuiltInPropertiesQueryArgs {
                    CultureCode = cultureCode,
                    CategoryGuid = categoryGuid,
                    Limit = limit.GetValueOrDefault(30),
                    StartAtIndex = startAt.GetValueOrDefault(),
                    Sort = sort
                });

                // The properties query is not paged (int.MaxValue), so it returns every property
                // of the products on this page.
                var productsPropertiesQueryResult = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs {
                    ProductGuids = productsBuiltInPropertiesQueryResult.Items.Select(x => x.Guid).ToList(),
                    CultureCode = cultureCode,
                    Limit = int.MaxValue,
                    Sort = sort
                });

                var products = new List<dynamic>();
                foreach (var product in productsBuiltInPropertiesQueryResult.Items) {
                    var expandoProduct = new ExpandoObject();

                    // AddMeta must run before AddPrices, which matches prices through Meta.Guid.
                    AddMeta(expandoProduct, product);
                    AddBuiltInProperties(expandoProduct, product);

                    AddProperties(expandoProduct, productsPropertiesQueryResult.Items.Where(x => x.Guid == product.Guid).ToList());

                    products.Add(expandoProduct);
                }

                // An empty page skips the price lookup.
                if (productsBuiltInPropertiesQueryResult.Items.Any()) {
                    AddPrices(products, productsBuiltInPropertiesQueryResult.Items);
                }

                var json = await Json(products, ViewHelpers.CamelCase).ExecuteAsync(default(System.Threading.CancellationToken));

                json.Headers.Add("X-total-count", productsBuiltInPropertiesQueryResult.TotalCount.ToString());

                return new ResponseMessageResult(json);
            });
        }

        /// <summary>
        /// Creates a category from the request body, then grants the user access to the created
        /// category.
        /// </summary>
        [HttpPost]
        [Route("")]
        public IHttpActionResult CreateCategory([FromBody]CreateCategoryRequest category) {
            return TranslatingExceptionToHttpStatus(() => {
                var createCategoryResponse = CategoryCreator.CreateNewCategory(category);
                SecurityService.AssignPermissionFor(createCategoryResponse);
                return Ok(createCategoryResponse);
            });
        }

        /// <summary>
        /// Applies a partial update in the given culture. A sortOrder key first moves the category,
        /// then built-in fields are applied, then user-defined properties when a definition exists,
        /// and then the result is validated and saved.
        /// </summary>
        [HttpPatch]
        [Route("{categoryGuid:guid}/{cultureCode}")]
        public IHttpActionResult UpdateCategory([FromUri]Guid categoryGuid, [FromUri]string cultureCode, [FromBody]Dictionary<string, Newtonsoft.Json.Linq.JToken> request) {
            return TranslatingExceptionToHttpStatus<IHttpActionResult>(() => {
                // A missing culture is answered as NotFound.
                if (string.IsNullOrWhiteSpace(cultureCode)) {
                    throw new NotFoundException("Culture code must be given");
                }

                // The request keys are copied before the move keys are removed, so the validation
                // check below still compares against every key the client sent.
                var keys = request.Keys.ToArray();
                EntitiesV2.Category category;
                var modifedCategories = new List<EntitiesV2.Category>();
                if (request.ContainsKey("sortOrder")) {
                    var existingCategory = CategoryRepository.SingleOrDefault(cat => cat.Guid == categoryGuid);
                    // When the category already exists, access is checked against its current
                    // catalog before the move. The check at the end of this branch runs again
                    // after the move.
                    if (existingCategory != null && !SecurityService.UserCanAccess(existingCategory.ProductCatalog)) {
                        throw new UnauthorizedException("Current user does not have sufficient permissions to edit this product catalog.");
                    }
                    // The request indexer throws when parentCategoryGuid or productCatalogGuid is
                    // absent, so a move request must send both keys, even with a null parent. A
                    // null sortOrder becomes 0.
                    category = MoveCategory.Move(new MoveCategoryArgs {
                        CategoryGuid = categoryGuid,
                        SortOrder = request["sortOrder"].ToObject<int?>() ?? default(int),
                        ParentCategoryGuid = request["parentCategoryGuid"].ToObject<Guid?>(),
                        ProductCatalogGuid = request["productCatalogGuid"].ToObject<Guid>()
                    });
                    // The move can renumber siblings. They are changed in place, and saving the
                    // category flushes them with it.
                    // The move keys are removed so the later steps don't treat them as custom
                    // fields.
                    request.Remove("productCatalogGuid");
                    request.Remove("parentCategoryGuid");
                    request.Remove("sortOrder");
                }
                else {
                    category = CategoryRepository.SingleOrDefault(cat => cat.Guid == categoryGuid);
                    // A deleted category is only found when the request carries "deleted", which
                    // lets a client restore it.
                    if (category == null || (category.Deleted && !request.ContainsKey("deleted"))) {
                        throw new NotFoundException($"Could not find category with id {categoryGuid}");
                    }
                }
                
                // Checks access to the catalog the category belongs to now, which after a move is
                // the target catalog.
                if (!SecurityService.UserCanAccess(category.ProductCatalog)) {
                    throw new UnauthorizedException("Current user does not have sufficient permissions to edit this product catalog.");
                }

                UpdateBuiltInProperties(category, cultureCode, request);
                var validationErrors = ValidateBuiltInProperties(category, cultureCode);

                if (category.Definition != null) {
                    // Both return paths of UpdateAndValidateUserDefinedProperties give back the
                    // dictionary passed in, so the union holds the same entries as before.
                    var updateErrors = UpdateAndValidateUserDefinedProperties(cultureCode, request, category, validationErrors);
                    validationErrors = validationErrors.Union(updateErrors).ToDictionary(k => k.Key, v => v.Value);
                }

                // Only errors on fields the client sent block the save, compared
                // case-insensitively. For example, if only "media" was sent and the only error is
                // for "displayName", the category is still saved and the errors come back as the
                // body.
                if (validationErrors.Keys.Intersect(keys, StringComparer.OrdinalIgnoreCase).Any()) {
                    throw new Validators.DetailedValidationException(validationErrors);
                }

                SaveCategoryPipeline.Execute(category);

                // Siblings renumbered by a move were already flushed with the moved category, so
                // this list stays empty.
                foreach (var modifiedCategory in modifedCategories) {
                    SaveCategoryPipeline.Execute(modifiedCategory);
                }

                // Remaining errors, all on fields not in this request, are returned with the
                // success status, after the category has been saved.
                if (validationErrors.Any()) {
                    return Json(validationErrors, ViewHelpers.CamelCase);
                }
                else {
                    return Ok();
                }
            });
        }

        /// <summary>
        /// Deletes the category through the DeleteCategory pipeline. A category already marked
        /// deleted is answered with NotFound.
        /// </summary>
        [HttpDelete]
        [Route("{categoryGuid:guid}")]
        public IHttpActionResult DeleteCategory([FromUri]Guid categoryGuid) {
            return TranslatingExceptionToHttpStatus(() => {
                var category = LoadAndAuthorizeCategory(categoryGuid);

                DeleteCategoryPipeline.Execute(category);

                return Ok();
            });
        }

        /// <summary>
        /// Lists the definitions of type "Category Definitions" as name and GUID pairs.
        /// </summary>
        [HttpGet]
        [Route("definitions")]
        public IHttpActionResult CategoryDefinitions() {
            return TranslatingExceptionToHttpStatus(() => {
                IList<DefinitionsForTypeQueryResult.Item> definitions = CategoryDefinitionQuery.Execute(new DefinitionsForTypeQueryArgs { Type = "Category Definitions" }).Items;

                var toReturn = definitions.Select(x => new Models.Definition { Name = x.Name, Guid = x.Guid });
                return Json(toReturn);
            });
        }

        /// <summary>
        /// ObjectFactory resolves these collaborators again on every read. Nothing is cached on the
        /// controller.
        /// </summary>
        public IQuery<CategoryBuiltInPropertiesQueryArgs,
            CategoryBuiltInPropertiesQueryResult> CategoryPropertiesQuery => ObjectFactory.Instance.Resolve<IQuery<CategoryBuiltInPropertiesQueryArgs, CategoryBuiltInPropertiesQueryResult>>();

        public IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult> CategoryDefinitionQuery => ObjectFactory.Instance.Resolve<IQuery<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>>();

        public IQuery<CategoriesQueryArgs, CategoriesQueryResult> CategoriesQuery => ObjectFactory.Instance.Resolve<IQuery<CategoriesQueryArgs, CategoriesQueryResult>>();

        public IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult> ProductsQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsBuiltInPropertiesQueryArgs, ProductsBuiltInPropertiesQueryResult>>();

        public IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult> ProductsUnitPriceQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult>>();

        public ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();
        public IUserService UserService => ObjectFactory.Instance.Resolve<IUserService>();
        public IPathService PathService => ObjectFactory.Instance.Resolve<IPathService>();

        public IRepository<EntitiesV2.Category> CategoryRepository => ObjectFactory.Instance.Resolve<IRepository<EntitiesV2.Category>>();
        public IRepository<EntitiesV2.CategoryProperty> CategoryPropertyRepository => ObjectFactory.Instance.Resolve<IRepository<EntitiesV2.CategoryProperty>>();
        public IRepository<EntitiesV2.Definition> DefinitionRepository => ObjectFactory.Instance.Resolve<IRepository<EntitiesV2.Definition>>();

        public IMoveCategory MoveCategory => ObjectFactory.Instance.Resolve<IMoveCategory>();
        public ICreateCategory CategoryCreator => ObjectFactory.Instance.Resolve<ICreateCategory>();
        public IDynamicPropertiesService DynamicPropertiesService => ObjectFactory.Instance.Resolve<IDynamicPropertiesService>();

        public IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult> OptionsAndSelectedValuesQuery => ObjectFactory.Instance.Resolve<IQuery<OptionsAndSelectedValuesQueryArgs, OptionsAndSelectedValuesQueryResult>>();

        public AbstractValidator<EntitiesV2.Category> CategoryValidator => ObjectFactory.Instance.Resolve<AbstractValidator<EntitiesV2.Category>>();

        public IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult> ProductsPropertiesQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>>();
        public IImageService ImageService => ObjectFactory.Instance.Resolve<IImageService>();
        public IQuery<ProductsByGuidQueryArgs, ProductsByGuidQueryResult> ProductsByGuidQuery => ObjectFactory.Instance.Resolve<IQuery<ProductsByGuidQueryArgs, ProductsByGuidQueryResult>>();
        public IContentService ContentService => ObjectFactory.Instance.Resolve<IContentService>();

        /// <summary>
        /// Removes the listed products from the category and reports a status for each requested
        /// GUID: 400 for variants, 304 when the product was not in the category, 200 when it was
        /// removed, and 404 for GUIDs the query did not find.
        /// </summary>
        [HttpDelete]
        [Route("{categoryGuid:guid}/products")]
        public IHttpActionResult RemoveProductsFromCategory([FromUri]Guid categoryGuid, [FromBody]RemoveProductsFromCategoryRequest removeProductsFromCategoryRequest) {
            return TranslatingExceptionToHttpStatus(() => {
                var category = LoadAndAuthorizeCategory(categoryGuid);

                var foundProducts = ProductsByGuidQuery.Execute(new ProductsByGuidQueryArgs {
                    ProductsGuids = removeProductsFromCategoryRequest.ProductGuids
                });

                var categoryProductRemovalResult = new RemoveProductsFromCategoryResponse();

                foreach (var foundProduct in foundProducts.Products) {
                    var productStatus = new RemoveProductsFromCategoryResponse.ProductFromCategoryStatus {
                        ProductGuid = foundProduct.Guid,
                        CategoryGuid = category.Guid
                    };

                    // Variants are refused and reported. Only their parent product can be removed
                    // from a category.
                    if (foundProduct.IsVariant) {
                        productStatus.StatusCode = (int)HttpStatusCode.BadRequest;
                        productStatus.Message = $"Product {foundProduct.Name} is a variant and cannot be removed from a category. Remove the parent product instead.";
                        categoryProductRemovalResult.ProductFromCategoryStatuses.Add(productStatus);
                        continue;
                    }

                    // Membership is tested with Contains on the product objects returned by the
                    // query.
                    var productIsInCategory = category.Products.Contains(foundProduct);
                    if (!productIsInCategory) {
                        productStatus.StatusCode = (int)HttpStatusCode.NotModified;
                        productStatus.Message = $"Product {foundProduct.Name} is not in category {category.Name}";
                        categoryProductRemovalResult.ProductFromCategoryStatuses.Add(productStatus);
                        continue;
                    }

                    category.RemoveProduct(foundProduct);

                    productStatus.StatusCode = (int)HttpStatusCode.OK;
                    productStatus.Message = $"Product {foundProduct.Name} successfully removed from category {category.Name}";
                    categoryProductRemovalResult.ProductFromCategoryStatuses.Add(productStatus);

                    // Each removed product is saved on its own, and the category is saved once
                    // after the loop.
                    SaveProductPipeline.Execute(foundProduct);
                }

                // Except gives distinct GUIDs, so an unknown GUID listed twice is reported once.
                // Not-found statuses come after those of found products.
                var productsNotFound = removeProductsFromCategoryRequest.ProductGuids.Except(foundProducts.Products.Select(x => x.Guid));

                foreach (var productGuid in productsNotFound) {
                    categoryProductRemovalResult.ProductFromCategoryStatuses.Add(new RemoveProductsFromCategoryResponse.ProductFromCategoryStatus {
                        CategoryGuid = category.Guid,
                        ProductGuid = productGuid,
                        StatusCode = (int)HttpStatusCode.NotFound,
                        Message = $"Product with GUID {productGuid} could not be found."
                    });
                }

                // The category is saved even when nothing changed, and the overall response is 200
                // with the per-product statuses.
                SaveCategoryPipeline.Execute(category);

                return Json(categoryProductRemovalResult, ViewHelpers.CamelCase);
            });

        }

        /// <summary>
        /// Adds the listed products to the category, with a status per requested GUID: 400 for
        /// variants, 304 when already present, 200 when added, and 404 for GUIDs not found.
        /// </summary>
        [HttpPost]
        [Route("{categoryGuid:guid}/products")]
        public IHttpActionResult AddProductsToCategory([FromUri]Guid categoryGuid, [FromBody]AddProductsToCategoryRequest addProductsToCategoryRequest) {
            return TranslatingExceptionToHttpStatus(() => {
                var category = LoadAndAuthorizeCategory(categoryGuid);

                var foundProducts = ProductsByGuidQuery.Execute(new ProductsByGuidQueryArgs {
                    ProductsGuids = addProductsToCategoryRequest.ProductsGuids
                });

                var categoryProductAddResult = new AddProductsToCategoryResponse();

                foreach (var foundProduct in foundProducts.Products) {
                    var productStatus = new ProductToCategoryStatus {
                        ProductGuid = foundProduct.Guid,
                        CategoryGuid = category.Guid
                    };

                    if (foundProduct.IsVariant) {
                        productStatus.StatusCode = (int)HttpStatusCode.BadRequest;
                        productStatus.Message = $"Product {foundProduct.Name} is a variant and cannot be added to a category. Add the parent product instead.";
                        categoryProductAddResult.ProductToCategoryStatuses.Add(productStatus);
                        continue;
                    }

                    var productIsInCategory = category.Products.Contains(foundProduct);
                    if (productIsInCategory) {
                        productStatus.StatusCode = (int)HttpStatusCode.NotModified;
                        productStatus.Message = $"Product {foundProduct.Name} is already in category {category.Name}";
                        categoryProductAddResult.ProductToCategoryStatuses.Add(productStatus);
                        continue;
                    }

                    // Each product is added with 0 as the second argument, then saved through the
                    // SaveProduct pipeline.
                    category.AddProduct(foundProduct, 0);

                    productStatus.StatusCode = (int)HttpStatusCode.OK;
                    productStatus.Message = $"Product {foundProduct.Name} successfully added to category {category.Name}";
                    categoryProductAddResult.ProductToCategoryStatuses.Add(productStatus);

                    SaveProductPipeline.Execute(foundProduct);
                }

                // As in removal, Except gives distinct GUIDs, so duplicates in the request produce
                // one 404 entry each.
                var productsNotFound = addProductsToCategoryRequest.ProductsGuids.Except(foundProducts.Products.Select(x => x.Guid));

                foreach (var productGuid in productsNotFound) {
                    categoryProductAddResult.ProductToCategoryStatuses.Add(new ProductToCategoryStatus {
                        CategoryGuid = category.Guid,
                        ProductGuid = productGuid,
                        StatusCode = (int)HttpStatusCode.NotFound,
                        Message = $"Product with GUID {productGuid} could not be found."
                    });
                }

                // The category is saved once, after all products have been processed.
                SaveCategoryPipeline.Execute(category);

                return Json(categoryProductAddResult, ViewHelpers.CamelCase);
            });
        }
    }
}
