// Part of the SubSonic 3 stand-in: what the database and the in-memory repositories share (paging by a
// named column, copying a row's columns into another item).
using System;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.Extensions;
using SubSonic.Schema;

namespace SubSonic.Repository
{
    internal static class RepositoryHelpers
    {
        internal static PagedList<T> Page<T>(IQueryable<T> source, ITable table, string sortBy, int pageIndex, int pageSize)
        {
            var column = table.GetColumn(sortBy);
            var property = column != null ? EntityMap.Property(typeof(T), column) : EntityMap.Property(typeof(T), sortBy);
            if (property == null)
                throw new ArgumentException("No column " + sortBy + " on " + table.Name, "sortBy");
            var x = Expression.Parameter(typeof(T), "x");
            var keySelector = Expression.Lambda(Expression.Property(x, property), x);
            var ordered = (IQueryable<T>)source.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), "OrderBy",
                new[] { typeof(T), property.PropertyType }, source.Expression, Expression.Quote(keySelector)));
            return new PagedList<T>(ordered, pageIndex, pageSize);
        }

        internal static void CopyColumns(object from, object to, ITable table)
        {
            foreach (var column in table.Columns)
            {
                var p = EntityMap.Property(to.GetType(), column);
                if (p != null && p.CanRead && p.CanWrite)
                    p.SetValue(to, p.GetValue(from, null), null);
            }
        }

        internal static object KeyOf(object item, ITable table)
        {
            return table.PrimaryKey == null ? null : EntityMap.GetValue(item, table.PrimaryKey);
        }
    }
}
