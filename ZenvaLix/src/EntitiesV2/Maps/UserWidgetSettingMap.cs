/*
 * Maps a user's widget placement (section, position, size, names) and its owned set of key-value
 * properties; not cached.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class UserWidgetSettingMap : BaseClassMap<UserWidgetSetting>
	{
		public UserWidgetSettingMap()
		{
			Id(x => x.UserWidgetSettingId);
			Map(x => x.Section);
			Map(x => x.PositionX);
			Map(x => x.PositionY);
			Map(x => x.Width);
			Map(x => x.Height);
			Map(x => x.WidgetName);
			Map(x => x.DisplayName);
			Map(x => x.Guid);
			
			References(x => x.User);
			
			// Not inverse, so this side writes the properties' link column; AllDeleteOrphan
			// deletes properties removed from the set.
			HasMany(x => x.UserWidgetSettingProperties).AsSet().Cascade.AllDeleteOrphan();
		}
	}
}
