/*
 * Maps MarketingRole as a row of zenvaLix_Role, set apart only by its discriminator value.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class MarketingRoleMap : SubclassMap<MarketingRole>
    {
        public MarketingRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.Marketing);
        }
    }
}
