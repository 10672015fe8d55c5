/*
 * Maps EditOrderStatusRole as a row of zenvaLix_Role, picked out only by its discriminator value.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class EditOrderStatusRoleMap : SubclassMap<EditOrderStatusRole>
    {
        public EditOrderStatusRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.EditOrderStatus);
        }
    }
}
