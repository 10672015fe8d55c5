/*
 * Builds entity queries fluently. For starts a fresh Query<T>, and InnerJoin and Where each hand
 * their lambda to a formatter chosen by ExpressionFormatterFactory, then return the same query so
 * calls can be chained.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using NHibernate;
using ZenvaLix.EntitiesV2.Builders.Extensions;

namespace ZenvaLix.EntitiesV2.Builders
{
    public class Query
    {
        public static Query<TEntity> For<TEntity>(ISession session)
        {
            return new Query<TEntity>();
        }
    }

    public class Query<T> : Query
    {
        private int _aliasCounter;
        private List<Query<T>> _innerQueries;

        public Query()
        {
            _innerQueries = new List<Query<T>>();
        }

        public Query<T> InnerJoin<TResult>(Expression<System.Func<T, TResult>> expression)
        {
            Join(JoinType.Inner, expression);

            return this;
        }

        public Query<T> Where<TResult>(Expression<System.Func<T, TResult>> expression)
        {
            // Only lambdas with a binary body get through. For example, x => x.Id == 5 passes,
            // while x => x.Name has a member body and throws.
            if (!(expression.Body is BinaryExpression))
            {
                throw new System.InvalidOperationException("Cannot add a non-binary expression to where.");
            }
            Process(expression);

            return this;
        }

        #region Private methods

        private Query<T> Join<TResult>(JoinType join, Expression<System.Func<T, TResult>> expression)
        {
            Process(expression);

            return null;
        }

        private void Process(Expression expression)
        {
            // The formatter is picked from the expression itself, so joins and filters share this
            // one processing path.
            IExpressionFormatter expressionFormatter = ExpressionFormatterFactory.Get(expression);
            expressionFormatter.ToQuery(expression);
        }

        #endregion

        public override string ToString()
        {                
            return string.Empty;
        }
    }
}
