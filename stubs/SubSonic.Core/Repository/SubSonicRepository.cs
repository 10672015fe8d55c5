// Stand-in for SubSonic 3's SubSonic.Repository.SubSonicRepository<T>: the rows of T's table in the
// database, read through LINQ and written with parameterised INSERT / UPDATE / DELETE statements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SubSonic.DataProviders;
using SubSonic.Extensions;
using SubSonic.Linq.Structure;
using SubSonic.Query;
using SubSonic.Schema;

namespace SubSonic.Repository
{
    public class SubSonicRepository<T> : IRepository<T> where T : class, new()
    {
        readonly IQuerySurface _db;

        public SubSonicRepository(IQuerySurface db)
        {
            _db = db;
        }

        public ITable GetTable()
        {
            return _db.Provider.FindOrCreateTable(typeof(T));
        }

        public IQueryable<T> GetAll()
        {
            return _db.GetQuery<T>();
        }

        public IQueryable<T> Find(Expression<Func<T, bool>> expression)
        {
            return GetAll().Where(expression);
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
            var found = _db.GetQuery<TItem>().Where(expression).FirstOrDefault();
            if (found == null)
                return false;
            RepositoryHelpers.CopyColumns(found, item, _db.Provider.FindOrCreateTable(typeof(TItem)));
            EntityMap.MarkLoaded(item);
            return true;
        }

        public object Add(T item)
        {
            return Add(item, _db.Provider);
        }

        public object Add(T item, IDataProvider provider)
        {
            var table = provider.FindOrCreateTable(typeof(T));
            var cmd = item.ToInsertQuery(provider).GetCommand();
            if (table.PrimaryKey != null && table.PrimaryKey.AutoIncrement && Database.IsDatabaseNumbered(item, table.PrimaryKey))
            {
                cmd.CommandSql += "; SELECT LAST_INSERT_ID()";
                return cmd.ExecuteScalar();
            }
            cmd.ExecuteNonQuery();
            return RepositoryHelpers.KeyOf(item, table);
        }

        public int Update(T item)
        {
            return Update(item, _db.Provider);
        }

        public int Update(T item, IDataProvider provider)
        {
            var update = item.ToUpdateQuery(provider);
            return update.HasSettings ? update.Execute() : 0;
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
            if (predicate != null)
                return DeleteEach(GetAll().AsEnumerable().Where(predicate).ToList(), provider);
            var expression = key as Expression<Func<T, bool>>;
            if (expression != null)
                return DeleteMany(expression);
            var delete = new Delete<T>(provider);
            delete.Constraints.Add(Database.KeyConstraint(provider.FindOrCreateTable(typeof(T)), key));
            return delete.Execute();
        }

        public int DeleteMany(Expression<Func<T, bool>> expression)
        {
            var table = GetTable();
            var cmd = new QueryCommand(null, _db.Provider);
            string where;
            if (!new PredicateTranslator(table, expression.Parameters[0], cmd).TryTranslate(expression.Body, out where))
                return DeleteEach(Find(expression).ToList(), _db.Provider);
            cmd.CommandSql = "DELETE FROM " + SqlText.Quote(table.Name) + " WHERE " + where;
            return cmd.ExecuteNonQuery();
        }

        int DeleteEach(IEnumerable<T> items, IDataProvider provider)
        {
            var table = provider.FindOrCreateTable(typeof(T));
            return items.Sum(item => Delete(RepositoryHelpers.KeyOf(item, table), provider));
        }
    }
}
