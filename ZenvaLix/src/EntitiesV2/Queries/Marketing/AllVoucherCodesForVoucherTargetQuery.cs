/*
 * Returns the code strings of one target's voucher codes that still have uses left, meaning
 * NumberUsed is below MaxUses.
 */
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Queries.Marketing {
	public class AllVoucherCodesForVoucherTargetQuery : ICannedQuery<string> {
		public int TargetId { get; set; }

		public AllVoucherCodesForVoucherTargetQuery(int targetId) {
			TargetId = targetId;
		}

		public IEnumerable<string> Execute(NHibernate.ISession session) {
			// The query runs on a stateless session obtained here, not on the session passed in,
			// and List executes it at once.
			var statelessSession = new SessionProvider().GetStatelessSession();

			return statelessSession.CreateQuery(
				"select v.Code from VoucherCode v where Targetid = :TargetId AND v.NumberUsed < v.MaxUses")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.MarketingFoundation)
				.SetParameter("TargetId", TargetId)
				.List<string>();
		}
	}
}
