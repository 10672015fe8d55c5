/*
 * A purchase order role with the fixed name "EditOrderStatus" that does not filter; it is scoped
 * to a product catalog group when constructed with one and compares by base equality and name.
 */
namespace ZenvaLix.EntitiesV2
{
    public class EditOrderStatusRole : PurchaseOrderRole
    {
        public EditOrderStatusRole(ProductCatalogGroup productCatalogGroup)
        {
            ProductCatalogGroup = productCatalogGroup;
            Name = "EditOrderStatus";
        }

        public EditOrderStatusRole()
        {
        }

        public override string Name 
        { 
            get { return "EditOrderStatus"; }
            set { base.Name = value; }
        }
        
        public override bool Filters()
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            var role = obj as EditOrderStatusRole;
            return role != null && base.Equals(role) && Name == role.Name;
        }

        public override int GetHashCode()
        {
            // The name hash times 37 plus the group's hash, so ProductCatalogGroup must be set
            // before the role is hashed.
            return Name.GetHashCode() * 37 + ProductCatalogGroup.GetHashCode();
        }
    }
}
