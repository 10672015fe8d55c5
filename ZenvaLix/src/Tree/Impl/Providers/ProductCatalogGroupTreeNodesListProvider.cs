/*
 * Resolves "productCatalogGroup" nodes. The ids become integers, a marketing query selects the
 * matching catalog group views from the repository, and each view maps to a node with its group
 * id, its name and a cart icon. A node is returned for each view the query yields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class ProductCatalogGroupTreeNodesListProvider : ITreeNodesListProvider
    {
        private readonly IRepository<ProductCatalogGroupView> _productCatalogGroupViewRepository;

        public ProductCatalogGroupTreeNodesListProvider(IRepository<ProductCatalogGroupView> productCatalogGroupViewRepository)
        {
            _productCatalogGroupViewRepository = productCatalogGroupViewRepository;
        }

        public bool Supports(string nodeType)
        {
            // Both sides are lowercased, so "ProductCatalogGroup" and "productcataloggroup" match;
            // a null nodeType throws NullReferenceException.
            return nodeType.ToLower() == "productCatalogGroup".ToLower();
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
            // Each id goes through Convert.ToInt32: "12" becomes 12, a null entry becomes 0 and
            // "abc" throws FormatException.
            var query = new ProductCatalogGroupTargetCatalogGroupsQuery(nodeIds.Select(x => Convert.ToInt32(x))
                                                                                 .ToList());

            return _productCatalogGroupViewRepository.Select(query)
                                                       .Select(ConvertToNodeContent)
                                                       .ToList();
        }

        private ITreeNodeContent ConvertToNodeContent(ProductCatalogGroupView productCatalogGroupView)
        {
            // The type is the fixed literal, so the returned node does not repeat the casing the
            // caller used.
            return new TreeNodeContent("productCatalogGroup", productCatalogGroupView.ProductCatalogGroupId)
            {
                Name = productCatalogGroupView.Name,
                Icon = "cart.png"
            };
        }
    }
}
