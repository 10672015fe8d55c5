/*
 * Two repository contracts over NHibernate data. The non-generic one takes the entity type on each
 * call, and the generic one is bound to a single entity type. The generic form adds expression
 * filters, single-result lookup, deletion by predicate, and canned queries that run against an
 * NHibernate session. Select returns IQueryable, so callers can compose further filters before the
 * query executes.
 */
using NHibernate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2.Queries;

namespace ZenvaLix.EntitiesV2
{

    public interface IRepository
    {
        IQueryable<T> Select<T>() where T : class;
        void Save<T>(T entity) where T : class;
        void SaveMany<T>(IEnumerable<T> items) where T : class;
        void Delete<T>(T entity) where T : class;
        void Delete<T>(IEnumerable<T> items) where T : class;
        void Delete<T>(IEnumerable<object> ids);
        T Get<T>(object id) where T : class;
    }

    public interface IRepository<T> where T : class
    {
        IQueryable<T> Select();

        IQueryable<T> Select(Expression<Func<T, bool>> expression);

        IEnumerable<T> Select(ICannedQuery<T> query);

        void Execute(ICannedQuery query);

        T SingleOrDefault(Expression<Func<T, bool>> expression);

        void Save(T entity);

        void Save(IEnumerable<T> items);

        void Delete(T entity);

        void Delete(IEnumerable<T> items);

        void DeleteMany(Expression<Func<T, bool>> expression);

        T Get(object id);
    }
}
