// Stand-in for SubSonic 3's SubSonic.Repository.TestRepository<T>: the repository of the generated classes'
// test mode (connection string "test"), holding the rows in memory in _items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Query;
using SubSonic.Schema;

namespace SubSonic.Repository
{
    public class TestRepository<T> : IRepository<T> where T : class, new()
    {
        readonly IQuerySurface _db;
        public List<T> _items = new List<T>();

        public TestRepository(IQuerySurface db)
        {
            _db = db;
        }

        public ITable GetTable()
        {
            return _db.Provider.FindOrCreateTable(typeof(T));
        }

        public IQueryable<T> GetAll()
        {
            return _items.AsQueryable();
        }

        public IQueryable<T> Find(Expression<Func<T, bool>> expression)
        {
            return _items.AsQueryable().Where(expression);
        }

        public PagedList<T> GetPaged(int pageIndex, int pageSize)
        {
            return GetPaged(GetTable().PrimaryKey.Name, pageIndex, pageSize);
        }

        public PagedList<T> GetPaged(string sortBy, int pageIndex, int pageSize)
        {
            return RepositoryHelpers.Page(GetAll(), GetTable(), sortBy, pageIndex, pageSize);
        }

        public bool Load<TItem>(TItem item, Expression<Func<TItem, bool>> expression) where TItem : class, new()
        {
            var found = _items.OfType<TItem>().AsQueryable().FirstOrDefault(expression);
            if (found == null)
                return false;
            RepositoryHelpers.CopyColumns(found, item, GetTable());
            EntityMap.MarkLoaded(item);
            return true;
        }

        public object Add(T item)
        {
            return Add(item, _db.Provider);
        }

        public object Add(T item, IDataProvider provider)
        {
            _items.Add(item);
            return RepositoryHelpers.KeyOf(item, GetTable());
        }

        public int Update(T item)
        {
            return Update(item, _db.Provider);
        }

        public int Update(T item, IDataProvider provider)
        {
            return _items.Contains(item) ? 1 : 0;
        }

        public int Update(IEnumerable<T> items)
        {
            return Update(items, _db.Provider);
        }

        public int Update(IEnumerable<T> items, IDataProvider provider)
        {
            return items.Sum(item => Update(item, provider));
        }

        public int Delete(object key)
        {
            return Delete(key, _db.Provider);
        }

        public int Delete(object key, IDataProvider provider)
        {
            var predicate = key as Func<T, bool>;
            if (predicate == null && key is Expression<Func<T, bool>>)
                predicate = ((Expression<Func<T, bool>>)key).Compile();
            if (predicate == null)
            {
                var table = GetTable();
                predicate = item => Equals(RepositoryHelpers.KeyOf(item, table), key);
            }
            return _items.RemoveAll(item => predicate(item));
        }

        public int DeleteMany(Expression<Func<T, bool>> expression)
        {
            var predicate = expression.Compile();
            return _items.RemoveAll(item => predicate(item));
        }
    }
}
