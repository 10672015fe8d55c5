/*
 * Declares a single-method contract that RavenFacetedSearch calls to make sure the RavenDB indexes
 * exist before it queries them.
 */
using NHibernate.Mapping;
using Raven.Client;
using Raven.Client.Connection;
using Raven.Client.Indexes;
using ZenvaLix.Runtime;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Indexers;
using ZenvaLix.Transactions;

namespace ZenvaLix.Search.RavenDB
{
    public interface IEnsureTheExistenceOfRavenIndexes
    {
        void EnsureExistenceOfIndexes();
    }
}
