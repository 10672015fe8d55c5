/*
 * Marketing role tied to one product catalog group that decides which campaigns and groups a
 * marketing user may touch. The name is fixed to "Marketing", and equality and hashing reuse the
 * base role's type, name and group checks.
 */
using System;

namespace ZenvaLix.EntitiesV2
{

    public class MarketingRole : ProductCatalogGroupRole
    {
        public MarketingRole(ProductCatalogGroup productCatalogGroup)
        {
            Name = "Marketing";
            ProductCatalogGroup = productCatalogGroup;
        }

        public MarketingRole()
        {

        }

        public override bool Allows<T>(T entity)
        {
            // Marketing users are only allowed to edit campaigns for the
            // catalog group they belong to.
            if (entity is ProductCatalogGroup) return base.Allows(entity);
            // Entities that are neither a group nor a Campaign, including null, are refused.
            var campaign = entity as Campaign;
            if (campaign == null)
                return false;

            // A campaign with no groups is open to every marketing role; one with groups A and B
            // is allowed for a role on A or B and refused for a role on C.
            return campaign.ProductCatalogGroups.Contains(ProductCatalogGroup) || campaign.ProductCatalogGroups.Count == 0;
        }

        public override string Name
        {
            get { return "Marketing"; }
            // The setter writes the base name, but the getter above still returns "Marketing".
            set { base.Name = value; }
        }

        public override bool Equals(object obj)
        {
            var role = obj as MarketingRole;
            return (role != null && base.Equals(role) && Name == role.Name);
        }

        public override int GetHashCode()
        {
            return (Name.GetHashCode() * 37) + ProductCatalogGroup.GetHashCode();
        }

    }
}
