/*
 * Maps EditPurchaseOrderRole as a row of the shared zenvaLix_Role table, picked out only by its
 * discriminator value.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class EditPurchaseOrderRoleMap : SubclassMap<EditPurchaseOrderRole>
    {
        public EditPurchaseOrderRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.EditPurchaseOrder);
        }
    }
}
