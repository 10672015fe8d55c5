/*
 * Serves a Web API endpoint that returns the related products of one product as a JSON array of
 * dynamic objects. RelatedProducts fetches one page of related items, then loads the dynamic
 * properties for those items, and hands both results to MapProductsData. MapProductsData builds
 * one ExpandoObject per item by calling AddMeta, AddBuiltInProperties and AddProperties, then
 * calls AddPrices once over the whole list. AddPrices finds each object through the Meta.Guid that
 * AddMeta sets, so AddMeta must run first. The response also carries the total number of matches
 * in an X-total-count header.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Models;
using Definition = ZenvaLix.SystemHttp.Models.Definition;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
	[IsAuthenticated]
	[EnsureUserCulture]
	[RoutePrefix("Zenvalixapi/v2/products")]
	public class ZenvalixRelatedProductsController : ZenvalixApiBaseController
	{
		/// <summary>
		/// Each of these properties resolves a fresh instance from ObjectFactory every time it is
		/// read, and the controller caches none of them.
		/// </summary>
		public IQuery<RelatedProductsQueryArgs, RelatedProductsQueryResult> RelatedProductsQuery
		{
			get { return ObjectFactory.Instance.Resolve<IQuery<RelatedProductsQueryArgs, RelatedProductsQueryResult>>(); }
		}

		public IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult> ProductsPropertiesQuery
		{
			get
			{
				return
					ObjectFactory.Instance.Resolve<IQuery<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>>();
			}
		}

		public IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult> ProductsBaseUnitPriceQuery
		{
			get
			{
				return ObjectFactory.Instance.Resolve<IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult>>();
			}
		}

		public IImageService ImageService
		{
			get { return ObjectFactory.Instance.Resolve<IImageService>(); }
		}

		public ISecurityService SecurityService
		{
			get { return ObjectFactory.Instance.Resolve<ISecurityService>(); }
		}

		public IPathService PathService
		{
			get { return ObjectFactory.Instance.Resolve<IPathService>(); }
		}

		public IContentService ContentService
		{
			get { return ObjectFactory.Instance.Resolve<IContentService>(); }
		}

		public IRepository<ProductRelationType> ProductRelationTypeRepository
		{
			get { return ObjectFactory.Instance.Resolve<IRepository<ProductRelationType>>(); }
		}

		[HttpGet]
		[Route("{productGuid:guid}/related-products/{cultureCode}")]
		public async Task<IHttpActionResult> RelatedProducts([FromUri] Guid productGuid, [FromUri] string cultureCode,
			[FromUri] List<Guid> relatedProductGuids, int? limit = 30, int? startAt = 0, string sort = "")
		{
			// The whole action runs inside TranslatingExceptionToHttpStatusAsync, and the action
			// returns that call's result as it is.
			return await TranslatingExceptionToHttpStatusAsync(async () =>
			{
				// Null limit or startAt values fall back to 30 and 0, the same defaults the
				// signature uses. Sort is passed through unchanged, and an empty string is
				// allowed.
				var relatedProductsResult = RelatedProductsQuery.Execute(new RelatedProductsQueryArgs
				{
					RelatedProductGuids = relatedProductGuids,
					CultureCode = cultureCode,
					ProductGuid = productGuid,
					Limit = limit ?? 30,
					StartAtIndex = startAt ?? 0,
					Sort = sort
				});

				// Properties are loaded only for the Guids on the page just fetched. Limit is
				// int.MaxValue so this second query cannot cut off properties of items that are
				// already on the page. An empty page gives an empty Guid list.
				var productsPropertiesQueryResult = ProductsPropertiesQuery.Execute(new ProductsPropertiesQueryArgs
				{
					ProductGuids = relatedProductsResult.Items.Select(x => x.Guid).ToList(),
					CultureCode = cultureCode,
					Limit = int.MaxValue,
					Sort = sort
				});

                var data = MapProductsData(relatedProductsResult, productsPropertiesQueryResult);

				// The Json result is executed here so that a header can be added to the response
				// message before it is returned. The header holds TotalCount, not the page size.
				// For example, 75 matches with limit 30 return 30 objects and the header value 75.
				var response = await Json(data, ViewHelpers.CamelCase).ExecuteAsync(CancellationToken.None);
				response.Headers.Add("X-total-count", relatedProductsResult.TotalCount.ToString());
				
				return new System.Web.Http.Results.ResponseMessageResult(response);
			});
		}

		/// <summary>
		/// Per item, the order is meta, then built-in fields, then dynamic properties.
		/// AddProperties writes keys by property name, so a dynamic property whose name matches a
		/// built-in key such as Name replaces that built-in value.
		/// </summary>
		protected virtual List<dynamic> MapProductsData(RelatedProductsQueryResult relatedProductsResult, ProductsPropertiesQueryResult productsPropertiesQueryResult)
		{
		    var productsData = new List<dynamic>();

		    foreach (var product in relatedProductsResult.Items)
		    {
		        var productData = new ExpandoObject();
		        AddMeta(productData, product);

                AddBuiltInProperties(productData, product);
		        // Properties are matched to the item by Guid. An item with no matching properties
		        // gets only its meta and built-in fields.
		        AddProperties(productData, productsPropertiesQueryResult.Items.Where(x => x.Guid == product.Guid).ToList());

                productsData.Add(productData);
		    }

		    // The price lookup needs the whole list, so it runs once after the loop and is skipped
		    // when the page is empty.
		    if (relatedProductsResult.Items.Any())
		    {
		        AddPrices(productsData, relatedProductsResult.Items);
		    }

            return productsData;
		}

		private void AssertAccess(Product product)
		{
			IEnumerable<ProductCatalog> catalogs;
			if (product.IsVariant)
				catalogs =
					product.ParentProduct.CategoryProductRelations.Select(relation => relation.Category.ProductCatalog)
						.Distinct()
						.ToArray();
			else
				catalogs =
					product.CategoryProductRelations.Select(relation => relation.Category.ProductCatalog).Distinct().ToArray();

			if (!catalogs.Any(catalog => SecurityService.UserCanAccess(catalog)))
				throw new UnauthorizedException("Current user does not have sufficient permissions to access product catalog.");

			if (!catalogs.Any(catalog => SecurityService.CanEditProduct(catalog)))
				throw new UnauthorizedException("Current user does not have sufficient permissions to edit product " +
				                                product.Name + ".");
		}

        /// <summary>
        /// Builds the Meta object. The first character of the path is dropped before the edit URL
        /// is formed. For example, a path of "/admin/" and ProductId 42 give
        /// "admin/catalog/EditProduct.aspx?id=42".
        /// </summary>
        public void AddMeta(dynamic product, RelatedProductsQueryResult.Item item)
        {
            var pathService = PathService.GetPath().Substring(1);
            var editUrl = string.Format("{0}catalog/EditProduct.aspx?id={1}", pathService, item.ProductId);

            product.Meta = new
			{
				Definition = new Definition { Guid = item.Definition.Guid, Name = item.Definition.Name },
				Guid = item.Guid,
				CreatedBy = item.CreatedBy,
				CreatedOn = item.CreatedOn,
				ModifiedBy = item.ModifiedBy,
				ModifiedOn = item.ModifiedOn,
				EntityType = "product",
				EditUrl = editUrl,
				ProductRelationTypeId = item.RelationType.Guid
            };
        }


        /// <summary>
        /// The ExpandoObject is used as a dictionary so that property names, which may not be valid
        /// identifiers, can become keys. Each property becomes a nested object that always has Guid
        /// and Value, and Selected, Url or Name depending on the editor.
        /// </summary>
        protected virtual void AddProperties(dynamic productData, List<DynamicPropertyBase> items)
        {
            var dict = productData as IDictionary<string, object>;

            foreach (var item in items)
            {
                dynamic prod = new ExpandoObject();
                prod.Guid = item.DefinitionFieldGuid;

                if (Constants.Editors.MediaEditors.Contains(item.Editor))
                {
                    // Media values are comma-separated ids with empty entries removed, so "a,,b"
                    // becomes ["a","b"]. Only the first id is looked up, while Selected keeps all
                    // of them. If no image is found, Selected is an empty array and Url and Name
                    // are not set.
                    var guids = item.Value.Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries);
                    var image = ImageService.GetImage(guids.FirstOrDefault());
                    if (image != null)
                    {
                        prod.Selected = guids.Compact().ToArray();
                        prod.Url = image.Url;
                        prod.Name = image.Name;
                        prod.NodeType = image.NodeType;
                        // Folder and file nodes show an icon URL instead of the image URL. A null
                        // NodeType counts as no match.
                        if (image.NodeType?.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase) ?? false)
                        {
                            prod.Url = Constants.ImagePicker.FolderIconUrl;
                        }
                        if (image.NodeType?.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase) ?? false)
                        {
                            prod.Url = Constants.ImagePicker.FileIconUrl;
                        }
                    }
                    else
                    {
                        prod.Selected = new string[] { };
                    }
                }

                // Unlike media, Selected is set here even when no content is found, so ids whose
                // content is missing are still returned.
                if (Constants.Editors.ContentEditors.Contains(item.Editor))
                {
                    var guids = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var content = ContentService.GetContent(guids.FirstOrDefault());
                    if (content != null)
                    {
                        prod.Name = content.Name;
                        prod.Url = content.Url;
                    }
                    prod.Selected = guids.Compact().ToArray();
                }

                // Value is true only when the stored text equals Boolean.TrueString exactly, using
                // ordinal comparison. "true" in lower case gives false. Every editor gets a Value,
                // including media and content.
                if (Constants.Editors.BooleanEditor == item.Editor)
                {
                    prod.Value = item.Value == Boolean.TrueString;
                }
                else
                {
                    prod.Value = item.Value;
                }

                // For selector editors, the selection from the query replaces any Selected value
                // set above.
                if (Constants.Editors.SelectorEditors.Contains(item.Editor))
                {
                    prod.Selected = item.Selected;
                }

                // If two properties share a Name, the later one overwrites the earlier.
                dict[item.Name] = prod;
            }
        }

        /// <summary>
        /// Wraps each built-in field as a Value paired with a fixed field Guid. This is the same
        /// Value and Guid shape that AddProperties gives dynamic fields. The image fields instead
        /// carry Selected, Name and Url, and Definition carries both Value and Selected.
        /// </summary>
        public virtual void AddBuiltInProperties(dynamic product, RelatedProductsQueryResult.Item item) 
		{
			product.Sku = new { Value = item.Sku, Guid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B") };
			product.VariantSku = new { Value = item.VariantSku, Guid = new Guid("F6EA1847-2A0B-42D0-8255-33970AC868E2") };
			product.Name = new { Value = item.Name, Guid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A") };
			product.DisplayName = new { Value = item.DisplayName, Guid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B") };
			product.CreatedBy = new { Value = item.CreatedBy, Guid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D") };
			product.CreatedOn = new { Value = item.CreatedOn, Guid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423") };
			product.ModifiedBy = new { Value = item.ModifiedBy, Guid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D") };
			product.ModifiedOn = new { Value = item.ModifiedOn, Guid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B") };
			product.Guid = new { Value = item.Guid, Guid = new Guid("267C422B-A632-4D2C-9066-5D210C748178") };
			product.DisplayOnWebsite=new { Value = item.DisplayOnWebsite, Guid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C") };
			product.LongDescription=new { Value = item.LongDescription, Guid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D") };
			product.ShortDescription = new { Value = item.ShortDescription, Guid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5") };
			product.PrimaryImage = new
			{
				Selected = new[] {item.PrimaryImageId}.CompactStrings().ToArray(),
				Name = item.PrimaryImageName,
				Url = item.PrimaryImageUrl,
				Guid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79")
			};
			product.ThumbnailImage = new
			{
				Selected = new[] { item.ThumbnailImageId }.CompactStrings().ToArray(),
				Name = item.ThumbnailImageName,
				Url = item.ThumbnailImageUrl,
				Guid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B")
			};
			product.Definition = new 
			{
				Value = item.Definition.Name,
				Selected = new[]{ item.Definition.Guid },
				Guid = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603")
			};
			// Keys that contain a dot cannot be set through dynamic member syntax, so the
			// dictionary indexer is used for them.
			var prodAsDict = (IDictionary<string, object>)product;
			prodAsDict["ProductRelationType.Name"] = new { Value = item.RelationType.Name, Guid = new Guid("89F155DE-BF3A-4369-BE2D-216EC355A31C") };
			prodAsDict["ProductRelationType.Description"] = new { Value = item.RelationType.Description, Guid = new Guid("6B65D7C1-3EAE-446A-9222-BC21853B74DB") };
		}

		/// <summary>
		/// Adds one key per price group, named after the group, to each object that has prices.
		/// Products without price rows get no price keys.
		/// </summary>
		private void AddPrices(dynamic productData, IList<RelatedProductsQueryResult.Item> products)
        {
            var pricegroups = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();
            var productGuids = products.Select(x => x.Guid).ToList();

            // With no price groups, the price query is not run and no price keys are added.
            if (!pricegroups.Any())
            {
                return;
            }

            var queryResult = this.ProductsBaseUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs
            {
                ProductGuids = productGuids,
                PriceGroupGuids = pricegroups
            });

            // Rows are grouped by product Guid, so each key occurs once and SingleOrDefault below
            // finds at most one group.
            var data = queryResult.Items.GroupBy(x => x.ProductGuid).ToList();

            foreach (var expandoProduct in productData)
            {
                var dict = expandoProduct as IDictionary<string, object>;

                // Relies on the Meta.Guid written by AddMeta to connect price rows with their
                // object.
                var pricegroupdata = data.SingleOrDefault(x => x.Key == expandoProduct.Meta.Guid);

                if (pricegroupdata != null)
                {
                    foreach (var pricegroup in pricegroupdata)
                    {
                        // Two price groups with the same name would write to the same key, and the
                        // later one would overwrite the earlier.
                        dict[pricegroup.PriceGroupName] = new {Value = pricegroup.UnitPrice, Guid = pricegroup.PriceGroupGuid};
                    }
                }
            }
        }

	}
}
