using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Adds restrictions to all PriceGroups that are not equal to the given PriceGroup.
    /// By using this FieldRole, only the given PriceGroup can be edited - PriceGroups restricted by this role can only be read. 
    /// </summary>
    public class PriceGroupRole : ProductCatalogGroupRole
    {
        public virtual PriceGroup PriceGroup { get; set; }

        public PriceGroupRole(ProductCatalogGroup productCatalogGroup, PriceGroup priceGroup)
        {
            PriceGroup = priceGroup;
            ProductCatalogGroup = productCatalogGroup;
            // Reads PriceGroup.Name, so a null price group throws here.
            Name = priceGroup.Name;
        }

        public PriceGroupRole()
        {

        }

        /// <summary>
        /// The name always comes from the price group and throws if PriceGroup is null.
        /// </summary>
        public override string Name
        {
            get { return PriceGroup.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Only a pairing of this exact price group and catalog group is allowed, and any other
        /// entity type is denied.
        /// </summary>
        public override bool Allows<T>(T entity)
        {
            var priceGroupToProductGroup = entity as PriceGroupToProductCatalogGroup;
            if (priceGroupToProductGroup == null)
                return false;

            return PriceGroup == priceGroupToProductGroup.PriceGroup && ProductCatalogGroup == priceGroupToProductGroup.ProductCatalogGroup;
        }

        public override bool Equals(object obj)
        {
            var role = obj as PriceGroupRole;
            // Compares PriceGroup by reference, on top of the base check of type, name and catalog
            // group.
            return (role != null && base.Equals(obj) && Name == role.Name && PriceGroup == role.PriceGroup);
        }

        public override int GetHashCode()
        {
            return (Name.GetHashCode() * 37) + ProductCatalogGroup.GetHashCode();
        }
    }
}
