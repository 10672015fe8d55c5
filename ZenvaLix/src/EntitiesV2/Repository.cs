/*
 * Generic NHibernate repository. Reads go through cacheable LINQ queries or through canned
 * queries, and every write flushes the session straight away. The session is fetched from the
 * provider on each use, so the provider decides which session backs a call. Subclasses override
 * the virtual Select methods to filter or cache, and DeleteMany follows those overrides because it
 * calls Select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.Extensions;
using NHibernate;

namespace ZenvaLix.EntitiesV2
{
    public class Repository<T> : IRepository<T> where T : class
    {

        protected readonly ISessionProvider _provider;
        /// <summary>
        /// Each access calls GetSession on the provider again.
        /// </summary>
        protected ISession Session { get { return _provider.GetSession(); } }
        protected ISessionProvider Provider { get { return _provider; } }

        public Repository(ISessionProvider sessionProvider)
        {
            _provider = sessionProvider;
        }

        public virtual IEnumerable<T> Select(ICannedQuery<T> query)
        {
            return query.Execute(Session);
        }

        public void Execute(ICannedQuery query)
        {
            if (query == null)
                throw new ArgumentNullException("query");

            query.Execute(Session);
        }

        public virtual IQueryable<T> Select()
        {
            // Cacheable marks the query for NHibernate's query cache; Select with an expression,
            // Single and SingleOrDefault all build on this method.
            return Session.Query<T>().Cacheable();
        }

        public virtual IQueryable<T> Select(System.Linq.Expressions.Expression<Func<T, bool>> expression)
        {
            // The identity Select leaves rows unchanged before the filter is applied.
            return Select().Select(entity => entity).Where(expression);
        }

        public virtual T SingleOrDefault(System.Linq.Expressions.Expression<Func<T, bool>> expression)
        {
            return Select().SingleOrDefault(expression);
        }

        public virtual T Single(System.Linq.Expressions.Expression<Func<T, bool>> expression)
        {
            return Select().Single(expression);
        }

        public virtual T Get(Func<T, bool> expression)
        {
            // Because the argument is a Func rather than an Expression, this binds to
            // Enumerable.SingleOrDefault: the whole query result is fetched and the predicate runs
            // in memory, and more than one match throws.
            return Session.Query<T>().Cacheable().Select(entity => entity).SingleOrDefault(expression);
        }

        public virtual T Get(object id)
        {
            return Session.Get<T>(id);
        }

        public virtual void Save(T entity)
        {
            Session.SaveOrUpdate(entity);
            // Flushing after each save sends the change to the database before the call returns.
            Session.Flush();
        }

        public virtual void Save(IEnumerable<T> items)
        {
            // Null is ignored; an empty sequence still leads to one flush.
            if (items == null) return;
            items.ForEach(
                item =>
                {
                    Session.SaveOrUpdate(item);
                });
            // One flush covers the whole batch.
            Session.Flush();
        }

        public virtual void Delete(T entity)
        {
            Session.Delete(entity);
            Session.Flush();
        }

        public virtual void Delete(IEnumerable<T> items)
        {
            if (items == null) return;
            items.ForEach(x => Session.Delete(x));
            Session.Flush();
        }

        public virtual void DeleteMany(Expression<Func<T, bool>> expression)
        {
            // Calls the virtual Select, so a subclass filter such as the soft-delete one also
            // limits what gets deleted.
            Delete(Select(expression));
        }
    }
}
