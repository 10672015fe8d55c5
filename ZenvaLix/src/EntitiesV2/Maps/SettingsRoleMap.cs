/*
 * Maps SettingsRole as a row of zenvaLix_Role, set apart only by its discriminator value.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class SettingsRoleMap : SubclassMap<SettingsRole>
    {
        public SettingsRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.Settings);
        }
    }
}
