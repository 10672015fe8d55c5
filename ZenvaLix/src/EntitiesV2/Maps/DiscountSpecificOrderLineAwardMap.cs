/*
 * Maps DiscountSpecificOrderLineAward as a joined subclass. Its own columns sit in
 * zenvaLix_DiscountSpecificOrderLineAward, whose DiscountSpecificOrderLineAwardId column links
 * each row to its parent entity's row.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    using FluentNHibernate.Mapping;

    public class DiscountSpecificOrderLineAwardMap : SubclassMap<DiscountSpecificOrderLineAward>
    {
        public DiscountSpecificOrderLineAwardMap()
        {
            Table("zenvaLix_DiscountSpecificOrderLineAward");
            KeyColumn("DiscountSpecificOrderLineAwardId");
            // ReadOnly because NHibernate fills the key through KeyColumn; the property only reads
            // it back.
            Map(x => x.DiscountSpecificOrderLineAwardId).ReadOnly();
            Map(x => x.AmountOff).Not.Nullable();
            Map(x => x.Sku).Nullable();
            Map(x => x.VariantSku).Nullable();
            Map(x => x.DiscountTarget).Not.Nullable();
            Map(x => x.AmountType).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
