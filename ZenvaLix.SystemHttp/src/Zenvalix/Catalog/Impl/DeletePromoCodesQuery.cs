namespace ZenvaLix.Catalog.Impl
{
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Components.Windsor;

    /// <summary>
    /// Deletes the promo codes (voucher codes) with the given guids; unknown guids are skipped.
    /// </summary>
    public class DeletePromoCodesQuery : IQuery<DeletePromoCodesQueryArgs, DeletePromoCodesQueryResult>
    {
        [Mandatory]
        public IRepository<VoucherCode> VoucherCodeRepository { get; set; }

        public DeletePromoCodesQueryResult Execute(DeletePromoCodesQueryArgs args)
        {
            var guids = args.PromoCodeGuids.ToList();
            VoucherCodeRepository.DeleteMany(x => guids.Contains(x.Guid));

            return new DeletePromoCodesQueryResult();
        }
    }
}
