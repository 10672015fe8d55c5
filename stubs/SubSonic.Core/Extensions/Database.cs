// Stand-in for SubSonic 3's SubSonic.Extensions.Database: loads a reader's row into an entity and builds the
// insert / update / delete statement of an entity from its table's columns.
using System;
using System.Data;
using System.Linq;
using SubSonic.DataProviders;
using SubSonic.Query;
using SubSonic.Schema;

namespace SubSonic.Extensions
{
    public static class Database
    {
        /// <summary>Copies the reader's current row (Read already called) into the item.</summary>
        public static void Load<T>(this IDataReader rdr, T item)
        {
            EntityMap.LoadRow(rdr, item, null);
        }

        /// <summary>An INSERT of the item's column values. An auto-increment key left at its default is
        /// numbered by the database, and a null is left out so that the column's default applies.</summary>
        public static InsertQuery ToInsertQuery<T>(this T item, IDataProvider provider) where T : class, new()
        {
            var table = provider.FindOrCreateTable(typeof(T));
            var insert = new InsertQuery(provider).Into(table);
            foreach (var column in table.Columns)
            {
                if (!EntityMap.HasProperty(item, column) || (column.AutoIncrement && IsDatabaseNumbered(item, column)))
                    continue;
                var value = EntityMap.GetValue(item, column);
                if (value != null)
                    insert.Value(column.Name, value);
            }
            return insert;
        }

        internal static bool IsDatabaseNumbered(object item, IColumn column)
        {
            var value = EntityMap.GetValue(item, column);
            return value == null || Convert.ToInt64(value) == 0;
        }

        /// <summary>An UPDATE by primary key of the item's changed columns (for an active record), else of all
        /// its columns but the key.</summary>
        public static UpdateQuery ToUpdateQuery<T>(this T item, IDataProvider provider) where T : class, new()
        {
            var table = provider.FindOrCreateTable(typeof(T));
            var update = new Update<T>(provider);
            var record = item as IActiveRecord;
            var names = record != null && record.GetDirtyColumns() != null && record.GetDirtyColumns().Count > 0
                ? record.GetDirtyColumns().Select(c => c.Name).ToList()
                : table.Columns.Select(c => c.Name).ToList();
            foreach (var column in table.Columns)
            {
                if (column.IsPrimaryKey || column.AutoIncrement || !EntityMap.HasProperty(item, column))
                    continue;
                if (!names.Any(n => string.Equals(n, column.Name, StringComparison.OrdinalIgnoreCase)))
                    continue;
                update.Set(column.Name, EntityMap.GetValue(item, column));
            }
            update.Constraints.Add(KeyConstraint(table, EntityMap.GetValue(item, table.PrimaryKey)));
            return update;
        }

        /// <summary>A DELETE of the item's row, by primary key.</summary>
        public static DeleteQuery ToDeleteQuery<T>(this T item, IDataProvider provider) where T : class, new()
        {
            var table = provider.FindOrCreateTable(typeof(T));
            var delete = new Delete<T>(provider);
            delete.Constraints.Add(KeyConstraint(table, EntityMap.GetValue(item, table.PrimaryKey)));
            return delete;
        }

        internal static SubSonic.Query.Constraint KeyConstraint(ITable table, object key)
        {
            if (table.PrimaryKey == null)
                throw new InvalidOperationException("Table " + table.Name + " has no primary key");
            return new SubSonic.Query.Constraint(ConstraintType.Where, table.PrimaryKey.Name) { Comparison = Comparison.Equals, ParameterValue = key };
        }
    }
}
