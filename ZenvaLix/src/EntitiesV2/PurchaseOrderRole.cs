/*
 * Role that allows purchase orders belonging to its product catalog group. Its name is fixed to
 * "PurchaseOrders", and equality and hashing reuse the base role's type, name and group checks.
 */
using System;

namespace ZenvaLix.EntitiesV2
{
    public class PurchaseOrderRole : ProductCatalogGroupRole
    {
        public PurchaseOrderRole(ProductCatalogGroup productCatalogGroup)
        {
            ProductCatalogGroup = productCatalogGroup;
            Name = "PurchaseOrders";
        }

        public PurchaseOrderRole() {}

        public override bool Allows<T>(T entity)
        {
            var purchaseOrder = entity as PurchaseOrder;

            // Null and any entity that is not a PurchaseOrder are refused, so unlike the base role
            // this one does not allow the group itself.
            if (purchaseOrder == null)
                return false;

            return purchaseOrder.ProductCatalogGroup == ProductCatalogGroup;
        }

        public override string Name
        {
            get { return "PurchaseOrders"; }
            set { base.Name = value; }
        }

        public override bool Equals(object obj)
        {
            var role = obj as PurchaseOrderRole;
            return (role != null && base.Equals(role) && Name == role.Name);
        }

        public override int GetHashCode()
        {
            return (Name.GetHashCode() * 37) + ProductCatalogGroup.GetHashCode();
        }

    }
}
