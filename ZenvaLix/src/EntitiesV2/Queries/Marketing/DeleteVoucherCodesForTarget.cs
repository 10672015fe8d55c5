/*
 * Deletes all voucher codes linked to the VoucherTarget given to the constructor, as one HQL bulk
 * statement run immediately on the given session.
 */
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	public class DeleteVoucherCodesForTarget : ICannedQuery
	{
		private VoucherTarget Target { get; set; }

		public DeleteVoucherCodesForTarget(VoucherTarget target)
		{
			Target = target;
		}

		public void Execute(ISession session)
		{
			session.CreateQuery("delete VoucherCode vc where vc.VoucherTarget = :Target").SetParameter("Target", Target).ExecuteUpdate();
		}
	}
}
