/*
 * Bulk-inserts a list of voucher codes for one target with SqlBulkCopy, each with zero uses and a
 * shared maximum. GetQuery sets the target id, the maximum and the code list, then returns the
 * same object, so it must be called before Execute. Execute builds an in-memory table and writes
 * it on its own connection from the connection string locator, not on the session passed in.
 */
using System.Collections.Generic;
using System.Data;
using SqlServer;
using ZenvaLix.Infrastructure.Configuration;
using NHibernate;


namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	public class VoucherCodeBulkInsertQuery : ICannedQuery, IVoucherCodeBulkInsertQuery
	{
		private readonly IConnectionStringLocator _connectionStringLocator;

		public VoucherCodeBulkInsertQuery(IConnectionStringLocator connectionStringLocator)
		{
			_connectionStringLocator = connectionStringLocator;
		}


		public IList<string> VoucherCodesToInsert { get; set; }
		public int TargetId { get; set; }
		public int MaxUses { get; set; }

		public void Execute(ISession session)
		{
			var voucherCodes = new DataTable();

			// No column mappings are set, so the copy matches these columns to the destination
			// table by position, and their order matters.
			var idColumn = new DataColumn("VoucherCodeId");
			idColumn.AutoIncrement = true;
			voucherCodes.Columns.Add(idColumn);
			voucherCodes.Columns.Add(new DataColumn("TargetId"));
			voucherCodes.Columns.Add(new DataColumn("NumberUsed"));
			voucherCodes.Columns.Add(new DataColumn("MaxUses"));
			voucherCodes.Columns.Add(new DataColumn("Code"));

			// Fill rows with data values
			foreach(var voucherCode in VoucherCodesToInsert)
			{
				// A null code list throws in the loop above, and an empty list writes no rows.
				var row = voucherCodes.NewRow();
				row["TargetId"] = TargetId;
				row["Code"] = voucherCode;
				row["MaxUses"] = MaxUses;
				row["NumberUsed"] = 0;
				voucherCodes.Rows.Add(row);
			}

			// This marks every added row Unchanged. WriteToServer below copies only Unchanged
			// rows, so without this call nothing would be sent.
			voucherCodes.AcceptChanges();

			var bulkConnection = DbConnectionFactory.Create(_connectionStringLocator.LocateConnectionString());

			var bulkCopy = new SqlBulkCopy(bulkConnection);
			bulkCopy.DestinationTableName = "dbo.zenvaLix_VoucherCode";
			// Rows are sent in batches of 2000, so 5000 codes go as 2000, 2000 and 1000. The
			// timeout is 600 seconds.
			bulkCopy.BatchSize = 2000;
			bulkCopy.BulkCopyTimeout = 600;

			try
			{
				bulkConnection.Open();
				bulkCopy.WriteToServer(voucherCodes, DataRowState.Unchanged);
			}
			finally
			{
				bulkConnection.Close();
			}
		}

		public ICannedQuery GetQuery(VoucherTarget target, int maxUses, IList<string> voucherCodes)
		{
			MaxUses = maxUses;
			TargetId = target.TargetId;
			VoucherCodesToInsert = voucherCodes;
			return this;
		}
	}
}
