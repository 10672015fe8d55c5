/*
 * Maps Role as the root of one table per hierarchy: subclass rows share a table and are told apart
 * by the int RoleType column, 0 for a plain Role. Roles form a tree through ParentRoleId and link
 * to users and groups through join tables.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class RoleMap : BaseClassMap<Role>
    {
        public RoleMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.SecurityFoundation);
            // No proxies: the role's callers test its own type (a proxy of Role passes none).
            Not.LazyLoad();
            DiscriminateSubClassesOnColumn<int>("RoleType", 0);
            
            Id(x => x.RoleId);
            Map(x => x.Name).Nullable();
            // ReadOnly because NHibernate writes the discriminator itself; the property only reads
            // it back.
            Map(x => x.RoleType).Not.Nullable().ReadOnly();
            Map(x => x.Guid);

            // HasMany & HasManyToMany
            HasManyToMany(x => x.Users)
                .AsSet()
                .Table("zenvaLix_Permission")
                .BatchSize(500)
                .Inverse()
                .Cache.ReadWrite();

            // Works like Users, for user groups through zenvaLix_UserGroupPermission.
            HasManyToMany(x => x.UserGroups)
                .AsSet()
                .Table("zenvaLix_UserGroupPermission")
                .BatchSize(500)
                .Inverse()
                .Cache.ReadWrite();

            References(x => x.ParentRole).Nullable().Column("ParentRoleId");
            // Shares ParentRoleId with ParentRole. It is inverse, so a child's ParentRole sets the
            // key, and deleting a role deletes its child roles down the tree.
            HasMany(x => x.Roles)
                .AsSet()
                .Inverse()
                .KeyColumn("ParentRoleId")
                .Cascade.AllDeleteOrphan()
                .BatchSize(200)
                .Cache.ReadWrite();
        }
    }
}
