// Stand-in for SubSonic 3's SubSonic.Linq.Structure.Query<T>: a LINQ query over one table, run by the
// DbQueryProvider it was made with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SubSonic.Linq.Structure
{
    public class Query<T> : IOrderedQueryable<T>
    {
        readonly DbQueryProvider _provider;

        /// <summary>
        /// Neither constructor checks its arguments, unlike SubSonic's Query&lt;T&gt;, which throws
        /// on a null provider or expression.
        /// </summary>
        public Query(DbQueryProvider provider)
        {
            _provider = provider;
            Expression = Expression.Constant(this);
        }

        public Query(DbQueryProvider provider, Expression expression)
        {
            _provider = provider;
            Expression = expression;
        }

        public Expression Expression { get; private set; }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public IQueryProvider Provider
        {
            get { return _provider; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)_provider.Execute(Expression)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
