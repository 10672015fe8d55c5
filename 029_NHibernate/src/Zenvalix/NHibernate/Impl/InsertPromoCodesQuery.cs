using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.NHibernate;
using ZenvaLix.NHibernate.Impl;

namespace ZenvaLix.NHibernate.Impl
{
	/// <summary>
	/// Bulk-inserts one voucher code row per requested promo code for a single voucher target. It
	/// returns the Guids generated for those rows, in input order.
	/// </summary>
	public class InsertPromoCodesQuery : NHibernateQueryBase<InsertPromoCodesQueryArgs, InsertPromoCodesQueryResult>
	{
		private const string VoucherCodeTable = "[zenvaLix_VoucherCode]";

		[Mandatory]
		public IConnectionStringLocator ConnectionStringLocator { get; set; }

		public override InsertPromoCodesQueryResult Execute(InsertPromoCodesQueryArgs args)
		{
			IList<Guid> ids = new List<Guid>();

			// The id column is auto-incremented locally only so that each row gets a value. The
			// server assigns the real identity, because the bulk copy below does not map the id
			// column.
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
				// Every new code starts with no uses.
				row["NumberUsed"] = 0;
				var id = Guid.NewGuid();
				row["Guid"] = id;
				ids.Add(id);

				dt.Rows.Add(row);
			}

			// AcceptChanges marks every row Unchanged, which is the row state selected by
			// WriteToServer below. Without it, the new rows would stay Added and none would be
			// copied.
			dt.AcceptChanges();

			var connection = (MySqlConnection)DbConnectionFactory.Create(this.ConnectionStringLocator.LocateConnectionString());

			// A 600-second timeout allows large campaigns in a single call.
			var bulkCopy = new MySqlBulkCopy(connection)
			{
				DestinationTableName = InsertPromoCodesQuery.VoucherCodeTable,
				BulkCopyTimeout = 600
			};
			for (var i = 1; i < dt.Columns.Count; i++)
				bulkCopy.ColumnMappings.Add(new MySqlBulkCopyColumnMapping(i, dt.Columns[i].ColumnName));

			try
			{
				connection.Open();
				bulkCopy.WriteToServer(dt.Select(null, null, DataViewRowState.Unchanged), dt.Columns.Count);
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
