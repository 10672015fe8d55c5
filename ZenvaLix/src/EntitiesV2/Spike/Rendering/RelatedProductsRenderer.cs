/*
 * Turns related products, grouped by relation type, into XML. Each group becomes a
 * productRelationType element under a relatedProducts root, and each product's element is appended
 * inside its group's element. Both counters start at zero and are passed on as the index, so they
 * give zero-based positions. The returned root is created by the document but not attached to it,
 * so the caller must add it.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZenvaLix.EntitiesV2.Spike.Rendering
{
    public class RelatedProductsRenderer : XmlRenderer<Dictionary<ProductRelationType, List <Product>>>
    {
        /// <summary>
        /// This catalog is handed to the product renderer that draws every product in this call.
        /// </summary>
        private readonly ProductCatalog _catalog;

        public RelatedProductsRenderer(ProductCatalog catalog)
        {
            this._catalog = catalog;
        }

        public override XmlElement Render(XmlDocument document, Dictionary<ProductRelationType, List<Product>> source, int index)
        {
            // relatedProducts
            var relatedProductsRoot = document.CreateElement("relatedProducts");
            // One renderer of each kind is reused for every entry in the call.
            var productRelationTypeRenderer = new ProductRelationTypeRenderer();
            var productRenderer = new ProductRenderer(_catalog);

            int relationTypeCounter = 0;
            // Groups appear in the dictionary's enumeration order. An empty source gives an empty
            // root.
            foreach (KeyValuePair<ProductRelationType, List<Product>> relatedProducts in source)
            {
                // productRelationType
                ProductRelationType productRelationType = relatedProducts.Key;
                List<Product> products = relatedProducts.Value;
                // AppendChild returns the appended node, so the products go under the relation
                // type element rather than the root.
                var productRelationTypeNode = relatedProductsRoot.AppendChild(
                    productRelationTypeRenderer.Render(document,
                                                       productRelationType,
                                                       relationTypeCounter));
                // This counter resets for each group. For example, groups of 2 and 3 products get
                // indexes 0,1 and then 0,1,2.
                int productCounter = 0;
                foreach (Product product in products)
                {
                    // product
                    productRelationTypeNode.AppendChild(
                        productRenderer.Render(document,
                                               product,
                                               productCounter));
                    productCounter++;
                }
                relationTypeCounter++;
            }
            return relatedProductsRoot;
        }
    }
    /// <summary>
    /// Renders one relation type as an element with no children. It carries its position,
    /// description, name and id as attributes.
    /// </summary>
    public class ProductRelationTypeRenderer : XmlRenderer<ProductRelationType>
    {
        public override XmlElement Render(XmlDocument document, ProductRelationType source, int index)
        {
            // productRelationType
            var productRelationType = document.CreateElement("productRelationType");

            //attributes
            AddAttribute(document, productRelationType, "index", index);
            AddAttribute(document, productRelationType, "description", source.Description);
            AddAttribute(document, productRelationType, "name", source.Name);
            AddAttribute(document, productRelationType, "productRelationTypeId", source.ProductRelationTypeId);

            return productRelationType;
        }
    }
}
