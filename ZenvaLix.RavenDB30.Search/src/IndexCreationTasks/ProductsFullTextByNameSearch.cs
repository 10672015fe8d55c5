/*
 * Defines a RavenDB index over Product documents that maps only the product name, stores it as
 * analyzed text for full-text search and enables suggestions on it.
 */
using System.Linq;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;
using ZenvaLix.Documents;

namespace ZenvaLix.RavenDB30.Search.IndexCreationTasks
{
    public class ProductsFullTextByNameSearch : AbstractIndexCreationTask<Product>
    {
        public ProductsFullTextByNameSearch()
        {
            Map = products => from product in products
                              select new { Name = product.Name };
            Indexes.Add(x => x.Name, FieldIndexing.Analyzed);
            Suggestion(x => x.Name);
        }
    }
}
