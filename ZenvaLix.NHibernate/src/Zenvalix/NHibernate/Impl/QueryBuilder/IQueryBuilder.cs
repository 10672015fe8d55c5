using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl.QueryBuilder
{
    /// <summary>
    /// Abstraction on queryable instances
    /// </summary>
    public interface IQueryBuilder
    {
        /// <summary>
        /// Implementation should provide an abstraction for retrieving an <see href="System.Linq.IQueryable{T}">System.Linq.IQueryable`1</see> instance of <c>T</c>.
        /// </summary>
        /// <typeparam name="T">Entity implementing IEntity</typeparam>
        /// <param name="cacheable">Indicator if result should be cached</param>
        /// <param name="cacheRegion">Name of cached region</param>
        /// <returns>Instance of <see href="System.Linq.IQueryable{T}">System.Linq.IQueryable`1</see></returns>
        /// <example>
        /// Example implementation of repository which wraps retrieval of a <see href="System.Linq.IQueryable{T}">System.Linq.IQueryable`1</see>.
        /// <code lang="cs" source="..\..\..\Tests\Zenvalix.NHibernate.Tests\ExampleImplementationTests\ProductRepository.cs"/>
        /// </example>
        IQueryable<T> GetQuery<T>(bool cacheable = false, string cacheRegion = null) where T : IEntity;
    }
}
