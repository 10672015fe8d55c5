/*
 * Renders a map from relation type to product list as a relatedProducts element in which each
 * relation type element holds its products. The catalog given to SetContext is pushed into the
 * shared product renderer at the start of every Render. SetContext therefore has to run first, and
 * the product renderer keeps that catalog afterwards.
 */
using System.Collections.Generic;
using System.Xml;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;

namespace ZenvaLix.Xslt.Rendering
{
    public class RelatedProductsRenderer : XmlRenderer<Dictionary<ProductRelationType, List<Product>>>
    {
        private readonly ProductRenderer _productRenderer;
        /// <summary>
        /// Null until SetContext is called; it is mutable, so one instance renders with whichever
        /// catalog was set last.
        /// </summary>
        private ProductCatalog _catalog;

        public RelatedProductsRenderer(ProductRenderer productRenderer)
        {
            this._productRenderer = productRenderer;
        }

        public void SetContext(ProductCatalog catalog)
        {
            _catalog = catalog;
        }

        public override XmlElement Render(XmlDocument document, Dictionary<ProductRelationType, List<Product>> source, int index)
        {
            XmlElement relatedProductsElement = document.CreateElement("relatedProducts");

            ProductRelationTypeRenderer productRelationRenderer = new ProductRelationTypeRenderer();
            ProductRenderer productRenderer = this._productRenderer;
            productRenderer.SetContext(this._catalog);
            var productRelationTypeIndex = 0;
            foreach (KeyValuePair<ProductRelationType, List<Product>> pair in source)
            {
                ProductRelationType productRelationType = pair.Key;
                List<Product> list = pair.Value;
                // The rendered type element becomes the parent of its products, and product
                // indexes restart at 0 per type, so {A: [p1, p2], B: [p3]} gives type 0 with
                // products 0 and 1, and type 1 with product 0.
                XmlNode elTypeParent = relatedProductsElement.AppendChild(productRelationRenderer.Render(document, productRelationType, productRelationTypeIndex));
                var productindex = 0;
                foreach (Product product in list)
                {
                    elTypeParent.AppendChild(productRenderer.Render(document, product, productindex));
                    productindex++;
                }
                productRelationTypeIndex++;
            }

            return relatedProductsElement;
        }
    }
}
