/*
 * A role fixed to the name "Delete ProductCatalogGroup" that keeps Role's Filters; equality and
 * hashing use only that name, so all instances match.
 */
namespace ZenvaLix.EntitiesV2
{
    public class DeleteProductCatalogGroupRole : Role
    {
        public override string Name
        {
            get { return "Delete ProductCatalogGroup"; }
            set { base.Name = value; }
        }

        public override bool Equals(object obj)
        {
            var role = obj as DeleteProductCatalogGroupRole;
            return role != null && Name == role.Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
