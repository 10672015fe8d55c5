/*
 * A purchase order role with the fixed name "EditPurchaseOrder" that does not filter; it is scoped
 * to a product catalog group when constructed with one and compares by base equality and name.
 */
namespace ZenvaLix.EntitiesV2
{
    public class EditPurchaseOrderRole : PurchaseOrderRole
    {
        public EditPurchaseOrderRole(ProductCatalogGroup productCatalogGroup)
        {
            ProductCatalogGroup = productCatalogGroup;
            Name = "EditPurchaseOrder";
        }

        public EditPurchaseOrderRole()
        {
        }

        public override string Name 
        { 
            get { return "EditPurchaseOrder"; }
            set { base.Name = value; }
        }
        
        public override bool Filters()
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            var role = obj as EditPurchaseOrderRole;
            return role != null && base.Equals(role) && Name == role.Name;
        }

        public override int GetHashCode()
        {
            // Hashes the fixed name and the group, so ProductCatalogGroup must be set before the
            // role is hashed.
            return Name.GetHashCode() * 37 + ProductCatalogGroup.GetHashCode();
        }
    }
}
