/*
 * Builds a RavenDB index over product documents that holds only the product name. The name is
 * analyzed for full-text matching and enabled for suggestions.
 */
using System.Linq;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;
using ZenvaLix.Documents;

namespace ZenvaLix.Search.RavenDB.IndexCreationTasks
{
    public class ProductsFullTextByNameSearch : AbstractIndexCreationTask<Product>
    {
        public ProductsFullTextByNameSearch()
        {
            Map = products => from product in products
                select new
                {
                    product.Name
                };
            // Analyzed fields are split into terms, so a search can match single words in a name
            // rather than only the whole value.
            Indexes.Add(x => x.Name, FieldIndexing.Analyzed);
            Suggestion(x => x.Name);
        }
    }
}
