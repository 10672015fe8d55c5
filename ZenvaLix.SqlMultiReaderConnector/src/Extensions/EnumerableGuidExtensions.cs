/*
 * Packs GUIDs into a one-column table and sends it to SQL as a Dapper table-valued parameter of
 * the named type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;

namespace ZenvaLix.SqlMultiReaderConnector.Extensions
{
    public static class EnumerableGuidExtensions
    {
        public static SqlMapper.ICustomQueryParameter AsTableParameter(this IEnumerable<Guid> source)
        {
            var table = new DataTable();
            table.Columns.Add(new DataColumn("Guid", typeof(Guid)));
            // Each item becomes one row in enumeration order; duplicates are kept, and an empty
            // source yields an empty table.
            foreach (var guid in source)
            {
                var row = table.NewRow();
                row["Guid"] = guid;
                table.Rows.Add(row);
            }
            return table.AsTableValuedParameter("dbo.zenvaLix_GuidList");
        }
    }
}
