/*
 * Maps one stored value of a campaign item for a definition field, optionally per culture, cached
 * in the same region as campaign items.
 */
using FluentNHibernate.Mapping;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Maps
{
	/// <summary>
	/// Mapping of <see cref="CampaignItemProperty"/> class.
	/// </summary>
	public class CampaignItemPropertyMap : BaseClassMap<CampaignItemProperty>
	{
		public CampaignItemPropertyMap()
		{
			Cache.ReadWrite();
			Cache.Region(Constants.Cache.Regions.MarketingFoundation);

			Id(a => a.CampaignItemPropertyId);
			Map(a => a.Value).Length(4001);
			Map(x => x.CultureCode).Nullable();
			Map(x => x.Guid);
			// The owning side of CampaignItemMap's inverse set: this reference writes the link
			// column.
			References(x => x.CampaignItem);
			References(x => x.DefinitionField);			
		}
	}
}
