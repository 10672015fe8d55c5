/*
 * Lists the codes of one voucher target that still have uses left, bypassing the query cache so
 * the filter is evaluated against the database on each call.
 */
using NHibernate.Linq;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Marketing.Models;
using EntityVoucherCode = ZenvaLix.EntitiesV2.VoucherCode;

namespace ZenvaLix.NHibernate.Impl{

    public class UnusedVoucherCodesForVoucherTargetGuidQuery : NHibernateQueryBase<UnusedVoucherCodesForVoucherTargetGuidQueryArgs, UnusedVoucherCodesForVoucherTargetGuidQueryResult>{
        public override UnusedVoucherCodesForVoucherTargetGuidQueryResult Execute(UnusedVoucherCodesForVoucherTargetGuidQueryArgs args){
            // The column comparison runs in SQL: a code with MaxUses 5 and NumberUsed 5 is
            // excluded, while one at 4 of 5 is kept.
            var result = new List<string>(SessionProvider.GetSession().Query<EntityVoucherCode>().WithOptions(options => options.SetCacheable(false)).Where(x => x.VoucherTarget.Guid == args.VoucherTargetGuid).Where(x => x.NumberUsed < x.MaxUses).Select(x => x.Code));
            
            return new UnusedVoucherCodesForVoucherTargetGuidQueryResult
            {
                Codes = result
            };
        }
    }
}
