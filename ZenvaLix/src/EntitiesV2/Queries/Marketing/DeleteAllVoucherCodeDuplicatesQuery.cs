/*
 * Deletes duplicate voucher codes with raw SQL, keeping only the row with the lowest VoucherCodeId
 * for each code.
 */
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	public class DeleteAllVoucherCodeDuplicatesQuery : ICannedQuery, IDeleteAllVoucherCodeDuplicatesQuery
	{
		public void Execute(ISession session)
		{
			var stateLessSession = new SessionProvider().GetStatelessSession();

			// The self-join removes every row that has a same-code partner with a smaller id; for
			// example, ids 5, 9 and 12 sharing one code lose 9 and 12.
			stateLessSession
				.CreateSQLQuery(
					"delete VoucherCode from zenvaLix_VoucherCode VoucherCode, zenvaLix_VoucherCode voucher where voucher.Code = VoucherCode.Code and voucher.VoucherCodeId < VoucherCode.VoucherCodeId")
				.ExecuteUpdate();
		}

		public ICannedQuery GetQuery()
		{
			return this;
		}
	}
}
