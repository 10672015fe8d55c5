/*
 * Maps VoucherCode, a required code with its use count and maximum uses, linked to its
 * VoucherTarget through the TargetId column.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class VoucherCodeMap : BaseClassMap<VoucherCode>
    {
        public VoucherCodeMap()
        {
            Id(x => x.VoucherCodeId);

            Map(x => x.Code).Not.Nullable();
            Map(x => x.NumberUsed).Not.Nullable();
            Map(x => x.MaxUses).Not.Nullable();
            Map(x => x.Guid);

            References(x => x.VoucherTarget).Column("TargetId");
        }
    }
}
