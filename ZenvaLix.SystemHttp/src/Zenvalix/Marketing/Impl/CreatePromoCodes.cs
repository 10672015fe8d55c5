/*
 * Inserts a batch of promo codes for one criterion. It finds the voucher target by guid, maps each
 * request's code and max uses into the insert query's arguments, and returns the ids the query
 * reports. Both dependencies are injected as properties marked Mandatory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.Marketing.Impl
{
    /// <summary>
    /// Writes the codes through the insert promo codes query, under the voucher target with the
    /// criterion's guid.
    /// </summary>
    public class CreatePromoCodes : ICreatePromoCodes
    {
        [Mandatory]
        public IRepository<VoucherTarget> VoucherTargetRepository { get; set; }

        [Mandatory]
        public IQuery<InsertPromoCodesQueryArgs, InsertPromoCodesQueryResult> InsertPromoCodesQuery { get; set; }

        public IList<Guid> CreateNewPromoCodes(Guid criteriaGuid, IList<CreatePromoCodeRequest> promoCodes)
        {
            // The criterion is checked before the empty-input shortcut, so an unknown guid throws
            // NotFoundException even when no codes are given.
            var voucherTarget = VoucherTargetRepository.SingleOrDefault(x => x.Guid == criteriaGuid)
                                ?? throw new NotFoundException(string.Format("Promo code criterion with GUID {0} not found.", criteriaGuid));

            // A null or empty list returns a new empty list without calling the insert query.
            if (promoCodes == null || !promoCodes.Any())
            {
                return new List<Guid>();
            }

            // All codes go to the query in one call and are keyed by the target's internal
            // VoucherTargetId, not by its guid.
            var result = InsertPromoCodesQuery.Execute(new InsertPromoCodesQueryArgs
            {
                VoucherTargetId = voucherTarget.VoucherTargetId,
                PromoCodesWithMaxUses = promoCodes.Select(x => new InsertPromoCodesQueryArgs.PromoCode { Code = x.Code, MaxUses = x.MaxUses }).ToList()
            });

            return result.InsertedIds;
        }
    }
}
