/*
 * Role tied to one product catalog group: it grants access to that group, either as an object or
 * by Guid, and takes its name from the group. Its Equals requires an identical runtime type, so
 * subclasses that build on it never compare equal to a role of another class.
 */
using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Restricts access to a given ProductCatalogGroup
    /// Allowed right: Entire ProductCatalogGroup
    /// Denied right: All ProductCatalogGroups besides the ProductCatalogGroup on this custom field role.
    /// </summary>
    public class ProductCatalogGroupRole : Role
    {
        public virtual ProductCatalogGroup ProductCatalogGroup { get; set; }

        public ProductCatalogGroupRole()
        {
        }

        public ProductCatalogGroupRole(ProductCatalogGroup productCatalogGroup)
        {
            ProductCatalogGroup = productCatalogGroup;
            Name = ProductCatalogGroup.Name;
        }

        public override bool Allows<T>(T entity)
        {
            var productCatalogGroup = entity as ProductCatalogGroup;
            // Anything that is not a ProductCatalogGroup, including null, is refused.
            if (productCatalogGroup == null)
                return false;

            return productCatalogGroup == (ProductCatalogGroup);
        }

        public override bool Allows(Guid guid)
        {
            // Throws NullReferenceException when no group is set, as after the parameterless
            // constructor.
            return guid == ProductCatalogGroup.Guid;
        }

        public override string Name
        {
            // Reads the group's name on each call, so the value stored by the setter is never
            // returned; with no group set this throws.
            get { return ProductCatalogGroup.Name; }
            set { base.Name = value; }
        }

        public override bool Equals(object obj)
        {
            var role = obj as ProductCatalogGroupRole;
            // Comparing GetType() means a base role and a subclass role on the same group are
            // never equal, even when their names match.
            return (role != null && GetType() == role.GetType() && Name == role.Name && ProductCatalogGroup == role.ProductCatalogGroup);
        }

        public override int GetHashCode()
        {
            return (Name.GetHashCode() * 37) + ProductCatalogGroup.GetHashCode();
        }

    }
}
