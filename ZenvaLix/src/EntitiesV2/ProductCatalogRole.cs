/*
 * Role for a single product catalog inside a catalog group. It allows a catalog whose Id matches
 * its own, or that catalog's Guid, and takes its name from the catalog. Equality adds the catalog
 * to the base checks on type, name and group.
 */
using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Restricts access to a given ProductCatalog
    /// Allowed right: Entire ProductCatalog
    /// Denied right: All ProductCatalogs besides the ProductCatalog on this custom field role.
    /// </summary>
    public class ProductCatalogRole : ProductCatalogGroupRole
    {
        public virtual ProductCatalog ProductCatalog { get; set; }

        public ProductCatalogRole(ProductCatalogGroup productCatalogGroup, ProductCatalog productCatalog)
        {
            ProductCatalogGroup = productCatalogGroup;
            ProductCatalog = productCatalog;
            Name = ProductCatalog.Name;
        }

        public ProductCatalogRole()
        {
        }

        public override bool Allows<T>(T entity)
        {
            var catalog = entity as ProductCatalog;
            // Matches by Id rather than by reference, so a separately loaded instance of the same
            // catalog is allowed; null and non-catalog entities are refused.
            return catalog != null && catalog.Id == ProductCatalog.Id;
        }

        public override bool Allows(Guid guid)
        {
            // Checks against the catalog's Guid, not the group's Guid used by the base role.
            return guid == ProductCatalog.Guid;
        }

        public override string Name
        {
            get { return ProductCatalog.Name; }
            set { base.Name = value; }
        }

        public override bool Equals(object obj)
        {
            var role = obj as ProductCatalogRole;
            return (role != null && base.Equals(obj) && ProductCatalog == role.ProductCatalog);
        }

        public override int GetHashCode()
        {
            // Hashes the catalog instead of the group; roles that are equal under Equals share
            // both name and catalog, so their hashes agree.
            return (Name.GetHashCode() * 37) + ProductCatalog.GetHashCode();
        }

    }
}
