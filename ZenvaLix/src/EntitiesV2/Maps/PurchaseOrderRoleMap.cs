/*
 * Maps PurchaseOrderRole as a row of zenvaLix_Role, set apart only by its discriminator value.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PurchaseOrderRoleMap : SubclassMap<PurchaseOrderRole>
    {
        public PurchaseOrderRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.PurchaseOrder);
        }
    }
}
