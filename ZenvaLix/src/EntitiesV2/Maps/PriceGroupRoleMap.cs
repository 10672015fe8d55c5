/*
 * Maps PriceGroupRole as a discriminated row of zenvaLix_Role that must reference exactly one
 * PriceGroup.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PriceGroupRoleMap : SubclassMap<PriceGroupRole>
    {
        public PriceGroupRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.PriceGroup);
            
            References(x => x.PriceGroup).Not.Nullable();
        }
    }
}
