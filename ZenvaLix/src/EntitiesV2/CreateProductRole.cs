/*
 * A product catalog role with the fixed name "CreateProduct" that does not filter; it can be bound
 * to a catalog group and a catalog, and it compares by base equality and name.
 */
namespace ZenvaLix.EntitiesV2
{
    public class CreateProductRole : ProductCatalogRole
    {
        public CreateProductRole(ProductCatalogGroup productCatalogGroup, ProductCatalog productCatalog)
        {
            ProductCatalogGroup = productCatalogGroup;
            ProductCatalog = productCatalog;
            Name = "CreateProduct";
        }
        public CreateProductRole()
        {

        }

        public override string Name
        {
            get { return "CreateProduct"; }
            set { base.Name = value; }
        }

        public override bool Filters()
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            var role = obj as CreateProductRole;
            return base.Equals(role) && role != null && Name == role.Name;
        }
        public override int GetHashCode()
        {
            // Hashes the fixed name and ProductCatalog, not the group, so ProductCatalog must be
            // set before hashing.
            return Name.GetHashCode() * 37 + ProductCatalog.GetHashCode();
        }
    }
}
