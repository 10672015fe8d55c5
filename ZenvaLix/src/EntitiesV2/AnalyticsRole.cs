/*
 * Analytics role tied to one product catalog group. Its name is fixed to "Analytics", and equality
 * and hashing combine that name with the group through the base role's checks.
 */
using System;

namespace ZenvaLix.EntitiesV2
{
    public class AnalyticsRole : ProductCatalogGroupRole
    {
        public AnalyticsRole(ProductCatalogGroup productCatalogGroup)
        {
            ProductCatalogGroup = productCatalogGroup;
            Name = "Analytics";
        }

        public AnalyticsRole(){ }

        public override string Name
        {
            get { return "Analytics"; }
            // The setter stores into the base name, but the getter above ignores that value and
            // always returns "Analytics".
            set { base.Name = value; }
        }

        /// <summary>
        /// Returns true for every instance, whatever group is set.
        /// </summary>
        public override bool Filters()
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            var role = obj as AnalyticsRole;
            return (role != null && base.Equals(role) && Name == role.Name);
        }

        public override int GetHashCode()
        {
            return (Name.GetHashCode() * 37) + ProductCatalogGroup.GetHashCode();
        }

    }
}
