/*
 * Resolves a batch of category ids into "productCategory" tree nodes. The string ids are converted
 * to ints and sent in one query to the category tree view repository. Each returned row becomes a
 * node with the category's id and name and a fixed icon. Supports matches the type name without
 * regard to case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;

namespace ZenvaLix.Tree.Impl.Providers
{
    /// <summary>
    /// Turns category ids into "productCategory" nodes taken from the category tree view.
    /// </summary>
    public class CategoriesTreeNodesListProvider : ITreeNodesListProvider
    {
        private readonly IRepository<CategoryTreeView> _categoryTreeViewRepository;

        public CategoriesTreeNodesListProvider(IRepository<CategoryTreeView> categoryTreeViewRepository)
        {
            _categoryTreeViewRepository = categoryTreeViewRepository;
        }

        public bool Supports(string nodeType)
        {
            // Both sides are lowercased, so "ProductCategory" and "PRODUCTCATEGORY" also match.
            return nodeType.ToLower() == "productCategory".ToLower();
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
            // The ids are converted to int first; one non-numeric id aborts the whole call.
            var query = new CategoryTreeViewByCategoryIdsQuery(nodeIds.Select(x => Convert.ToInt32(x))
                                                                                 .ToList());

            // The result has one node per row the repository returns, in the order the repository
            // yields them.
            return _categoryTreeViewRepository.Select(query)
                                                       .Select(ConvertToNodeContent)
                                                       .ToList();
        }

        private ITreeNodeContent ConvertToNodeContent(CategoryTreeView categoryTreeView)
        {
            return new TreeNodeContent("productCategory", categoryTreeView.CategoryId)
            {
                Name = categoryTreeView.Name,
                Icon = "report.png"
            };
        }
    }
}
