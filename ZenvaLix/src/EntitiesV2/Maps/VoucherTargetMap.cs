/*
 * Maps VoucherTarget as a joined subclass in zenvaLix_VoucherTarget, keyed by VoucherTargetId,
 * that owns a set of voucher codes.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class VoucherTargetMap : SubclassMap<VoucherTarget>
    {
        public VoucherTargetMap()
        {
            Table("zenvaLix_VoucherTarget");
            KeyColumn("VoucherTargetId");
            Map(x => x.VoucherTargetId).ReadOnly();
            Map(x => x.Name).Not.Nullable();
            Map(x => x.Guid);

            // Uses the same TargetId column as VoucherCode's VoucherTarget reference. The set is
            // not inverse, so it also writes that key, and codes removed from it are deleted.
            HasMany(x => x.VoucherCodes)
                .AsSet()
                .BatchSize(2000)
                .KeyColumn("TargetId")
                .Cascade.AllDeleteOrphan();
        }
    }
}
