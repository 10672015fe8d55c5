/*
 * Resolves product nodes. Supports reads only the part of the type before the first comma.
 * GetNodes returns an empty list when no id is usable, and otherwise queries product views by id.
 * Each view is labelled with a composite type that marks it as a product or a variant and, when
 * IsSellable holds, adds "sellableProduct". IsSellable is virtual, so a subclass can change which
 * nodes get that tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class ProductTreeNodesListProvider : ITreeNodesListProvider
    {
        private readonly IRepository<ProductView> _productTreeViewRepository;

        public ProductTreeNodesListProvider(IRepository<ProductView> productTreeViewRepository)
        {
            _productTreeViewRepository = productTreeViewRepository;
        }

        public bool Supports(string nodeType)
        {
            // Nodes built here carry types like "product,sellableProduct", so only the first part
            // is compared; "productVariant,sellableProduct" yields "productVariant" and matches.
            var nodeTypes = nodeType.Split(',');
            var theNodeType = nodeTypes[0];
            return theNodeType.ToLower() == "sellableProduct".ToLower() ||
                theNodeType.ToLower() == "product".ToLower() ||
                theNodeType.ToLower() == "productVariant".ToLower();
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
            // Returns empty for a null or empty list or when every id fails TryParse. For example
            // ["a","b"] returns empty, but ["1","a"] passes this guard and then
            // Convert.ToInt32("a") throws.
            if (nodeIds == null || nodeIds.Count == 0 ||
                nodeIds.All(x =>
                            {
                                int product;
                                return !int.TryParse(x, out product);
                            }))
            {
                return new List<ITreeNodeContent>();
            }

            var query = new ProductViewByProductIdsQuery(nodeIds.Select(x => Convert.ToInt32(x))
                                                                                 .ToList());

            return _productTreeViewRepository.Select(query)
                                              .Select(ConvertToNodeContent)
                                              .ToList();
        }

        protected virtual bool IsSellable(ProductView productView)
        {
            // A view counts as sellable when it has a variant SKU or has no children, so a product
            // with variants is not sellable while each of its variants is.
            if (!string.IsNullOrWhiteSpace(productView.VariantSku)
                || !productView.HasChildren)
            {
                return true;
            }
            return false;
        }

        private ITreeNodeContent ConvertToNodeContent(ProductView productView)
        {
            // For example: no VariantSku and HasChildren false gives "product,sellableProduct"; no
            // VariantSku and HasChildren true gives "product"; VariantSku "RED" gives
            // "productVariant,sellableProduct".
            var nodeType = string.Empty;
            if (IsSellable(productView))
            {
                nodeType = string.IsNullOrWhiteSpace(productView.VariantSku) ? "product,sellableProduct" : "productVariant,sellableProduct";
            }
            else
            {
                nodeType = string.IsNullOrWhiteSpace(productView.VariantSku) ? "product" : "productVariant";
            }
            
            return new TreeNodeContent(nodeType, productView.ProductId)
            {
                Name = GetProductNodeName(productView),
                Icon = "tag_green.png"
            };
        }

        private string GetProductNodeName(ProductView productView)
        {
            // For example, Sku "P1", VariantSku "RED", FamilyName "Shirts" and Name "Tee" give "P1
            // - RED - Shirts - Tee". With no variant or family the result is "P1  -  Tee", with
            // doubled spaces.
            return $"{productView.Sku} {(!string.IsNullOrWhiteSpace(productView.VariantSku) ? "- " + productView.VariantSku : "")} - {(!string.IsNullOrWhiteSpace(productView.FamilyName) ? productView.FamilyName + " -" : "")} {productView.Name}";
        }
    }
}
