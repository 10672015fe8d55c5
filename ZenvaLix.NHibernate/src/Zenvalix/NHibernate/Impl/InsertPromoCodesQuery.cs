/*
 * Bulk-inserts promo codes for one voucher target into the voucher code table and returns a new
 * Guid for each code, in input order. Rows are built in an in-memory DataTable and written with
 * SqlBulkCopy over a connection that is opened for the copy and closed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SqlServer;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.NHibernate;
using ZenvaLix.NHibernate.Impl;

namespace ZenvaLix.NHibernate.Impl
{
	public class InsertPromoCodesQuery : NHibernateQueryBase<InsertPromoCodesQueryArgs, InsertPromoCodesQueryResult>
	{
		private const string VoucherCodeTable = "[dbo].[zenvaLix_VoucherCode]";

		[Mandatory]
		public IConnectionStringLocator ConnectionStringLocator { get; set; }

		public override InsertPromoCodesQueryResult Execute(InsertPromoCodesQueryArgs args)
		{
			IList<Guid> ids = new List<Guid>();

			// Columns are added in destination order because no column mappings are set, so
			// SqlBulkCopy maps them by ordinal.
			var idColumn = new DataColumn("VoucherCodeId") { AutoIncrement = true };
			var dt = new DataTable();
			dt.Columns.Add(idColumn);
			dt.Columns.Add(new DataColumn("TargetId"));
			dt.Columns.Add(new DataColumn("NumberUsed"));
			dt.Columns.Add(new DataColumn("MaxUses"));
			dt.Columns.Add(new DataColumn("Code"));
			dt.Columns.Add(new DataColumn("Guid", typeof(Guid)));

			foreach (var promoCode in args.PromoCodesWithMaxUses)
			{
				var row = dt.NewRow();
				row["TargetId"] = args.VoucherTargetId;
				row["Code"] = promoCode.Code;
				row["MaxUses"] = promoCode.MaxUses;
				row["NumberUsed"] = 0;
				var id = Guid.NewGuid();
				row["Guid"] = id;
				ids.Add(id);

				dt.Rows.Add(row);
			}

			// AcceptChanges turns the Added rows into Unchanged, the state WriteToServer copies
			// below. With empty input, no rows are written and the returned list is empty.
			dt.AcceptChanges();

			var connection = DbConnectionFactory.Create(this.ConnectionStringLocator.LocateConnectionString());

			var bulkCopy = new SqlBulkCopy(connection)
			{
				DestinationTableName = InsertPromoCodesQuery.VoucherCodeTable,
				BatchSize = 2000,
				BulkCopyTimeout = 600
			};

			try
			{
				connection.Open();
				bulkCopy.WriteToServer(dt, DataRowState.Unchanged);
			}
			finally
			{
				connection.Close();
			}

			return new InsertPromoCodesQueryResult()
			{
				InsertedIds = ids
			};
		}
	}
}
