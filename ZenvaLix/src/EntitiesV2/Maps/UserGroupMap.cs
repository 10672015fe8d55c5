/*
 * Maps a user group, keyed outside by ExternalId, and its roles through the
 * zenvaLix_UserGroupPermission link table, cached in the security region.
 */
using FluentNHibernate.Mapping;
using ZenvaLix.Security;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class UserGroupMap : BaseClassMap<UserGroup>
	{
		public UserGroupMap()
		{
			Cache.Region(Constants.Cache.Regions.SecurityFoundation);
			Cache.ReadWrite();

			Id(x => x.UserGroupId);
			Map(x => x.ExternalId).Not.Nullable().Generated.Never();
			Map(x => x.Guid);
			// BatchSize(200) lets lazy role sets for up to 200 loaded groups initialise in one
			// query.
			HasManyToMany(x => x.Roles).AsSet().Table("zenvaLix_UserGroupPermission").BatchSize(200).Cache.ReadWrite();
		}
	}
}
