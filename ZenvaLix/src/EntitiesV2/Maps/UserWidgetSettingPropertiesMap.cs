/*
 * Maps one key-value property of a user widget setting; no back reference is mapped, so the
 * parent's set writes the link.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
	internal class UserWidgetSettingPropertiesMap : BaseClassMap<UserWidgetSettingProperty>
	{
		public UserWidgetSettingPropertiesMap()
		{
			Id(x => x.UserWidgetSettingPropertyId);
			// Bracketed because key is a reserved word in SQL Server.
			Map(x => x.Key).Column("[key]");
			Map(x => x.Value);
			Map(x => x.Guid);
		}
	}
}
