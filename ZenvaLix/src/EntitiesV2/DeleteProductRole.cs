/*
 * A product catalog role with the fixed name "DeleteProduct", bound to a group and a catalog when
 * built with them; it does not override Filters, so ProductCatalogRole's version applies.
 */
namespace ZenvaLix.EntitiesV2
{
    public class DeleteProductRole : ProductCatalogRole
    {
        public DeleteProductRole(ProductCatalogGroup productCatalogGroup, ProductCatalog productCatalog)
        {
            ProductCatalogGroup = productCatalogGroup;
            ProductCatalog = productCatalog;
            Name = "DeleteProduct";
        }

        public DeleteProductRole()
        {
            
        }
        public override string Name
        {
            get { return "DeleteProduct"; }
            set { base.Name = value; }
        }

        public override bool Equals(object obj)
        {
            var role = obj as DeleteProductRole;
            return role != null && base.Equals(role) && Name == role.Name;
        }

        public override int GetHashCode()
        {
            // Mixes the fixed name with ProductCatalog only, so the catalog must be set before
            // hashing.
            return Name.GetHashCode() * 37 + ProductCatalog.GetHashCode();
        }
    }
}
