using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class FreeGiftAwardMap : SubclassMap<FreeGiftAward>
	{
		public FreeGiftAwardMap()
		{
			Table("zenvaLix_FreeGiftAward");
			
			// The subclass row joins to its base row through FreeGiftAwardId.
			KeyColumn("FreeGiftAwardId");

			// The key is read-only because the join, not this property, writes it.
			Map(x => x.FreeGiftAwardId).ReadOnly();
			Map(x => x.Sku).Not.Nullable();
			Map(x => x.VariantSku).Nullable();
			Map(x => x.Guid);
		}
	}
}
