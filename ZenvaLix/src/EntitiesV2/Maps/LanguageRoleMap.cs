/*
 * Maps LanguageRole as a discriminated row of zenvaLix_Role, adding a CultureCode column to the
 * shared table.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class LanguageRoleMap : SubclassMap<LanguageRole>
    {
        public LanguageRoleMap()
        {
            Table("zenvaLix_Role");
            Map(x => x.CultureCode);
            
            DiscriminatorValue((int)RoleType.Language);
        }
    }
}
