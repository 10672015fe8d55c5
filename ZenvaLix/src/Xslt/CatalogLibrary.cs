/*
 * Exposes static XSLT extension functions that look up product catalogs, categories and products
 * and hand them to stylesheets as XPath node iterators. Most functions check
 * InProductCatalogGroupContext and resolve a catalog by name or through a category id. They then
 * render the entities with a renderer and wrap the resulting XmlDocument with
 * GetXPathNodeIterator. When a lookup finds nothing, an error-message XML iterator is returned
 * instead. The public category functions all pass through one private GetCategory, which appends
 * child categories and child products to the rendered category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Spike.Rendering;
using ZenvaLix.Xslt.Extensions;
using ZenvaLix.Xslt.Rendering;
using ZenvaLix.Xslt.Resources;

namespace ZenvaLix.Xslt
{
    public class CatalogLibrary : XsltLibrary
    {

        /// <summary>
        /// Lists only the non-deleted catalogs of ClientContext.CurrentGroup, under a "catalogs"
        /// root element.
        /// </summary>
        public static XPathNodeIterator GetAllCatalogs()
        {
            if (!InProductCatalogGroupContext)
                return CreateErrorMessageXml(ErrorMessages.NoProductCatalogGroupSupportingUrl);

            var productCatalogGroup = ClientContext.CurrentGroup;
            var renderer = new ProductCatalogRenderer();
            
            return renderer.RenderDocument(productCatalogGroup.ProductCatalogs.Where(x => !x.Deleted), "catalogs").GetXPathNodeIterator();
        }

        public static XPathNodeIterator GetCatalog(string catalogName)
        {
            if (!InProductCatalogGroupContext)
                return CreateErrorMessageXml(ErrorMessages.NoProductCatalogGroupSupportingUrl);

            // Searches only the current group's catalogs, unlike GetCatalogInternal. The name
            // match uses string.Equals, so it is case-sensitive. SingleOrDefault throws if two
            // non-deleted catalogs in the group share the name.
            var productCatalog = ClientContext.CurrentGroup.ProductCatalogs.SingleOrDefault(x => x.Name.Equals(catalogName) && !x.Deleted);
            
            if (productCatalog == null) return CreateErrorMessageXml(ErrorMessages.CatalogDoesNotExist, catalogName); 

            var renderer = new ProductCatalogRenderer();
            return renderer.RenderDocument(productCatalog).GetXPathNodeIterator();
        }

        public static XPathNodeIterator GetRootCategories(string catalogName)
        {
            if(!InProductCatalogGroupContext)
                return CreateErrorMessageXml(ErrorMessages.NoProductCatalogGroupSupportingUrl);

            // GetCatalogInternal searches every catalog by name, not just those of the current
            // group.
            EntitiesV2.ProductCatalog catalog = GetCatalogInternal(catalogName);

            if (catalog == null) return CreateErrorMessageXml(ErrorMessages.CatalogDoesNotExist, catalogName);

            CategoryRenderer renderer = new CategoryRenderer();

            XmlDocument xmlDocument = renderer.RenderDocument(Category.GetRootCategories(catalog), "categories");

            return xmlDocument.GetXPathNodeIterator();
        }

        /// <summary>
        /// Includes child categories by default.
        /// </summary>
        public static XPathNodeIterator GetCategory(string catalogName, string categoryName)
        {
            return GetCategory(catalogName, categoryName, true);
        }

        /// <summary>
        /// The group-context check happens only inside the private overload, after both lookups.
        /// Outside the context, a missing catalog or category is therefore reported before the
        /// context error.
        /// </summary>
        public static XPathNodeIterator GetCategory(string catalogName, string categoryName, bool includeChildCategories)
        {
            EntitiesV2.ProductCatalog catalog = GetCatalogInternal(catalogName);
            if (catalog == null) return CreateErrorMessageXml(ErrorMessages.CatalogDoesNotExist, catalogName);

            // The category must belong to the resolved catalog through ProductCatalogId, and the
            // name match is case-sensitive. The error gets two arguments in order: category name,
            // then catalog name.
            var category = Category.SingleOrDefault(x => x.Name.Equals(categoryName) && x.ProductCatalogId.Equals(catalog.ProductCatalogId) && !x.Deleted);
            if (category == null) return CreateErrorMessageXml(ErrorMessages.CategoryDoesNotExist, new []{categoryName, catalogName});
            
            return GetCategory(catalog, category, includeChildCategories);
        }

        public static XPathNodeIterator GetCategoryById(int categoryId)
        {
            return GetCategoryById(categoryId, true);
        }

        public static XPathNodeIterator GetCategoryById(int categoryId, bool includeChildCategories)
        {
            var category = Category.SingleOrDefault(x => x.CategoryId == categoryId && !x.Deleted);
            // The two phrases fill the category and catalog slots of the message. For categoryId
            // 42 they read "with categoryId 42" and "associated with categoryId 42".
            if (category == null) return CreateErrorMessageXml(ErrorMessages.CategoryDoesNotExist, new[] { string.Format("with categoryId {0}", categoryId), string.Format("associated with categoryId {0}", categoryId) });

            // The category is found first, so the catalog lookup only runs for an existing,
            // non-deleted category.
            EntitiesV2.ProductCatalog catalog = GetCatalogInternal(categoryId);

            if (catalog == null) return CreateErrorMessageXml(ErrorMessages.CatalogDoesNotExist, string.Format("associated with categoryId {0}", categoryId));

            return GetCategory(catalog, category, includeChildCategories);
        }

        private static EntitiesV2.ProductCatalog GetCatalogInternal(string catalogName)
        {
            return ProductCatalog.SingleOrDefault(x => x.Name.Equals(catalogName) && !x.Deleted);
        }

        /// <summary>
        /// Reaches the catalog through the category's ProductCatalog navigation. Neither the
        /// category's nor the catalog's Deleted flag is checked here. It returns null when no
        /// category has the id.
        /// </summary>
        private static EntitiesV2.ProductCatalog GetCatalogInternal(int categoryId)
        {
            var productCatalogs = Category.All()
                                          .Where(category => category.CategoryId == categoryId)
                                          .Select(category => category.ProductCatalog);

            return productCatalogs.FirstOrDefault();
        }


        /// <summary>
        /// The childCategories element is appended even when includeChildCategories is false, so it
        /// is then empty. childProducts is always filled from Product.GetForCategory.
        /// </summary>
        private static XPathNodeIterator GetCategory(EntitiesV2.ProductCatalog catalog, Category category, bool includeChildCategories)
        {
            if (!InProductCatalogGroupContext)
                return CreateErrorMessageXml(ErrorMessages.NoProductCatalogGroupSupportingUrl);

            var renderer = new CategoryRenderer();

            XmlDocument xml = renderer.RenderDocument(category);

            XmlElement childCategories = xml.CreateElement("childCategories");

            // The index passed to Render is each node's zero-based position among its siblings. It
            // is reset before the products, so categories and products each count from 0.
            int index = 0;
            if (includeChildCategories)
            {
                foreach (var subCategory in Category.GetForCategory(category))
                {
                    childCategories.AppendChild(renderer.Render(xml, subCategory, index++));
                }
            }

            xml.DocumentElement.AppendChild(childCategories);

            XmlElement products = xml.CreateElement("childProducts");

            ProductRenderer productRenderer = new ProductRenderer(catalog);
            index = 0;
            foreach (var product in Product.GetForCategory(category))
            {
                products.AppendChild(productRenderer.Render(xml, product, index++));
            }

            xml.DocumentElement.AppendChild(products);

            return xml.GetXPathNodeIterator();
        }

        public static XPathNodeIterator GetProduct(string catalogName, string sku)
        {
            if (!InProductCatalogGroupContext)
                return CreateErrorMessageXml(ErrorMessages.NoProductCatalogGroupSupportingUrl);

            // Only base products match, because VariantSku must be null, so a variant SKU yields
            // ProductDoesNotExist. The product is checked before the catalog, so if both are
            // missing, only the product error is reported.
            var product = Product.SingleOrDefault(x => x.Sku.Equals(sku) && x.VariantSku == null);
            if (product == null) return CreateErrorMessageXml(ErrorMessages.ProductDoesNotExist, sku);

            // Unlike GetCatalog, this lookup is not limited to the current group's catalogs.
            var catalog = ProductCatalog.SingleOrDefault(x => x.Name.Equals(catalogName) && !x.Deleted);
            if (catalog == null) return CreateErrorMessageXml(ErrorMessages.CatalogDoesNotExist, catalogName);

            var renderer = new ProductRenderer(catalog);
            return renderer.RenderDocument(product).GetXPathNodeIterator();
        }

        public static XPathNodeIterator GetRelatedProducts(string catalogName, string sku, string relationTypeName)
        {
            if (!InProductCatalogGroupContext)
                return CreateErrorMessageXml(ErrorMessages.NoProductCatalogGroupSupportingUrl);

            Product product = Product.SingleOrDefault(x => x.Sku.Equals(sku) && x.VariantSku == null);
            if (product == null) return CreateErrorMessageXml(ErrorMessages.ProductDoesNotExist, sku);

            var catalog = ProductCatalog.SingleOrDefault(x => x.Name.Equals(catalogName) && !x.Deleted);
            if (catalog == null) return CreateErrorMessageXml(ErrorMessages.CatalogDoesNotExist, catalogName);

            Dictionary<ProductRelationType, List<Product>> relatedProducts;

            // A null or empty relation type name selects related products of every relation type.
            // Otherwise the name is compared case-insensitively through ToUpper, and the first
            // match is used.
            if (!string.IsNullOrEmpty(relationTypeName))
            {
                var productRelationType = ProductRelationType.All().FirstOrDefault(x => x.Name.ToUpper() == relationTypeName.ToUpper());
                if (productRelationType == null) return CreateErrorMessageXml(ErrorMessages.ProductRelationTypeDoesNotExist, relationTypeName);

                relatedProducts = product.GetRelatedProducts(productRelationType);
            }
            else
                relatedProducts = product.GetRelatedProducts();

            // The renderer receives the results grouped by relation type, each with its list of
            // related products.
            var renderer = new RelatedProductsRenderer(catalog);
            var doc = renderer.RenderDocument(relatedProducts);

            return doc.GetXPathNodeIterator();
        }

        /// <summary>
        /// Passes null so related products of all relation types are included.
        /// </summary>
        public static XPathNodeIterator GetRelatedProducts(string catalogName, string sku)
        {
            return GetRelatedProducts(catalogName, sku, null);
        }
    }
}
