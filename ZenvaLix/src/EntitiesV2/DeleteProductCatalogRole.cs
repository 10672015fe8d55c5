/*
 * A product catalog group role with the fixed name "Delete ProductCatalog" that does not filter;
 * it can be bound to a group and compares by base equality and name.
 */
namespace ZenvaLix.EntitiesV2
{
    public class DeleteProductCatalogRole : ProductCatalogGroupRole
    {
        public DeleteProductCatalogRole(ProductCatalogGroup productCatalogGroup)
        {
            ProductCatalogGroup = productCatalogGroup;
        }
        public DeleteProductCatalogRole()
        {
        }

        public override string Name
        {
            get { return "Delete ProductCatalog"; }
            set { base.Name = value; }
        }

        public override bool Filters()
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            var role = obj as DeleteProductCatalogRole;
            return role != null && base.Equals(role) && Name == role.Name;
        }

        public override int GetHashCode()
        {
            // The name hash times 37 plus the group's hash; ProductCatalogGroup must be set before
            // the role is hashed.
            return Name.GetHashCode() * 37 + ProductCatalogGroup.GetHashCode();
        }
    }
}
