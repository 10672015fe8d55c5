/*
 * Builds a single VoucherSummary for one target with three parts: the total number of its voucher
 * codes, how many still have uses left, and a sample of up to 200 unused codes, highest id first.
 * The three queries are futures, so they run together when the first one is enumerated.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	public class VoucherSummaryQuery : ICannedQuery<VoucherSummary>
	{
		private readonly int _targetId;

		public VoucherSummaryQuery(int targetId)
		{
			_targetId = targetId;
		}

		#region ICannedQuery<VoucherSummary> Members

		public IEnumerable<VoucherSummary> Execute(NHibernate.ISession session)
		{
			var totalCount = session
				.CreateQuery("select count(*) from VoucherCode where TargetId = :targetId")
				.SetParameter("targetId", _targetId)
				.Future<long>();
			var totalUnusedCodes = session
				.CreateQuery("select count(*) from VoucherCode where TargetId = :targetId1 and NumberUsed < MaxUses")
				.SetParameter("targetId1", _targetId)
				.Future<long>();
			var unusedVoucherCodes = session.CreateQuery(
				"from VoucherCode where TargetId = :targetId2 and NumberUsed < MaxUses order by VoucherCodeId desc")
				.SetParameter("targetId2", _targetId)
				.SetMaxResults(200)
				.Future<VoucherCode>();
			
			var summaries = new List<VoucherSummary>{
				new VoucherSummary{
					// Each count comes back as one long, and FirstOrDefault yields 0 if no row is
					// returned.
					UnusedSampleCodes = unusedVoucherCodes.ToList(),
					TotalCodes = totalCount.ToList().FirstOrDefault(),
					TotalUnusedCodes = totalUnusedCodes.ToList().FirstOrDefault()
				}};
			return summaries;
		}

		#endregion
	}
}
