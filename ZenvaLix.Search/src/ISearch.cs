/*
 * Adds an expression predicate to IRawSearch, besides its facet-based Where.
 */
using System;
using System.Linq.Expressions;

namespace ZenvaLix.Search
{
    public interface ISearch<T> : IRawSearch<T>
    {
        ISearch<T> Where(Expression<Func<T, bool>> predicate);
    }
}
