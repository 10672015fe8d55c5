/*
 * Returns one page of a voucher target's codes plus totals over all its codes. The two sums and
 * the page are NHibernate futures on one uncached query and are sent in a batch when the first
 * value is read. The totals therefore ignore paging, while Items holds only the requested slice.
 */
using NHibernate.Linq;
using System.Linq;
using ZenvaLix.Catalog.Models;
using EntityVoucherCode = ZenvaLix.EntitiesV2.VoucherCode;

namespace ZenvaLix.NHibernate.Impl{
    public class PromoCodesQuery : NHibernateQueryBase<PromoCodesQueryArgs, PromoCodesQueryResult>{
        public override PromoCodesQueryResult Execute(PromoCodesQueryArgs args){
            var query = SessionProvider.GetSession().Query<EntityVoucherCode>().Where(x => x.VoucherTarget.Guid == args.CriteriaGuid)
                .WithOptions(f => f.SetCacheable(false));

            // An empty campaign yields a null sum, which the result maps to 0.
            var totalMaxUses = query.ToFutureValue(x => x.Sum(f => (int?)f.MaxUses));

            var totalUsed = query.ToFutureValue(x => x.Sum(f => (int?)f.NumberUsed));

            // With StartIndex 20 and Limit 10, this skips 20 rows and takes the next 10.
            var pageQuery = query.Skip(args.StartIndex).Take(args.Limit).ToFuture();

            return new PromoCodesQueryResult {
                TotalUsedCodes = totalUsed.Value ?? 0,
                TotalUnusedCodes = totalMaxUses.Value ?? 0,
                TotalCount = query.ToFuture().Count(),
                Items = pageQuery.Select(x => new PromoCodesQueryResult.Item {
                    Code = x.Code,
                    Guid = x.Guid,
                    Used = x.NumberUsed,
                    MaxUses = x.MaxUses
                })
            };
        }
    }
}
