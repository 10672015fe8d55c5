/*
 * A product catalog group role with the fixed name "Create ProductCatalog" that does not filter;
 * it can be bound to a group at construction.
 */
namespace ZenvaLix.EntitiesV2
{
    public class CreateProductCatalogRole : ProductCatalogGroupRole
    {
        public CreateProductCatalogRole(ProductCatalogGroup productCatalogGroup)
        {
            ProductCatalogGroup = productCatalogGroup;
        }

        public CreateProductCatalogRole()
        {
        }

        public override string Name
        {
            get { return "Create ProductCatalog"; }
            set { base.Name = value; }
        }

        public override bool Filters()
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            var role = obj as CreateProductCatalogRole;
            // Needs the same type, base equality and the same name; because the name is fixed,
            // base equality is what tells two instances apart.
            return role != null && base.Equals(role) && Name == role.Name;
        }

        public override int GetHashCode()
        {
            // Combines the name hash times 37 with the group's hash, so ProductCatalogGroup must
            // be set before the role is hashed.
            return Name.GetHashCode()*37 + ProductCatalogGroup.GetHashCode();
        }
    }
}
