/*
 * A role with the fixed name "Create ProductCatalogGroup" that does not filter; Equals and
 * GetHashCode use only that fixed name, so any two instances are equal.
 */
namespace ZenvaLix.EntitiesV2
{
    public class CreateProductCatalogGroupRole : Role
    {
        public override string Name
        {
            get{ return "Create ProductCatalogGroup"; }
            set{ base.Name = value; }
        }

        public override bool Filters()
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            var role = obj as CreateProductCatalogGroupRole;
            return role != null && Name == role.Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
