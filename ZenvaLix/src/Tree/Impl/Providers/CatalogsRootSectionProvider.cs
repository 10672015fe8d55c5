/*
 * Supplies the children of the "root" node: each product catalog returned by the security service
 * becomes a "productCatalog" node, in the order the service returns them. Supports and GetChildren
 * accept only "root", and GetChildren throws NotSupportedException for any other type.
 * BuildCatalogItems and BuildProductCatalogNode are virtual, so a subclass can override either the
 * list or the shape of each node.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class CatalogsRootSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        /// <summary>
        /// Must be set before GetChildren is called, because BuildCatalogItems uses it without a
        /// null check.
        /// </summary>
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public bool Supports(string nodeType)
        {
            return nodeType == "root";
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            if (nodeType == "root")
            {
                return BuildCatalogItems();
            }

            throw new System.NotSupportedException(nodeType);
        }

        public virtual IList<ITreeNodeContent> BuildCatalogItems()
        {
            var rootCatalogs = SecurityService.GetProductCatalogs();

            // When there are no catalogs, the method returns a new empty list rather than null.
            if (!rootCatalogs.Any())
            {
                return new List<ITreeNodeContent>();
            }

            var content = new List<ITreeNodeContent>();

            foreach (var rootCatalog in rootCatalogs)
            {
                content.Add(BuildProductCatalogNode(rootCatalog));
            }

            return content;
        }

        public virtual ITreeNodeContent BuildProductCatalogNode(ProductCatalog catalog)
        {
            // HasChildren comes from the category count, so a catalog with zero categories is
            // shown as a leaf; the catalog Guid is carried along as ItemGuid.
            return new TreeNodeContent("productCatalog", catalog.ProductCatalogId)
            {
                Name = catalog.Name,
                ItemGuid = catalog.Guid,
                Icon = "layout.png",
                HasChildren = catalog.Categories.Count > 0
            };
        }
    }
}
