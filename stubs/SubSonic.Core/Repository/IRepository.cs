// Stand-in for SubSonic 3's SubSonic.Repository.IRepository<T>: reads and writes the rows of one entity
// type's table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.DataProviders;
using SubSonic.Schema;

namespace SubSonic.Repository
{
    public interface IRepository<T>
    {
        ITable GetTable();
        IQueryable<T> GetAll();
        IQueryable<T> Find(Expression<Func<T, bool>> expression);
        PagedList<T> GetPaged(int pageIndex, int pageSize);
        PagedList<T> GetPaged(string sortBy, int pageIndex, int pageSize);

        /// <summary>Copies the first row matching the expression into the item; false when none matches.</summary>
        bool Load<TItem>(TItem item, Expression<Func<TItem, bool>> expression) where TItem : class, new();

        /// <summary>Inserts the item and returns its key (the one the database gave an auto-numbered key).</summary>
        object Add(T item);
        object Add(T item, IDataProvider provider);
        int Update(T item);
        int Update(T item, IDataProvider provider);
        int Update(IEnumerable<T> items);
        int Update(IEnumerable<T> items, IDataProvider provider);

        /// <summary>Deletes the row with this key; a Func&lt;T, bool&gt; or expression given as the key deletes
        /// the rows it matches.</summary>
        int Delete(object key);
        int Delete(object key, IDataProvider provider);
        int DeleteMany(Expression<Func<T, bool>> expression);
    }
}
