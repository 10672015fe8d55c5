/*
 * Reads three result sets from one multi-reader: catalog groups, product catalog rows grouped by
 * integer Id, and user-defined field rows grouped by their "Id" column. The ReadNext calls must
 * stay in the order the result sets arrive.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;

namespace ZenvaLix.Search.Fetchers.ProductCatalogGroups
{
    internal class BatchData
    {
        public List<FetchProductCatalogGroup> CatalogGroups { get; }
        public ILookup<int, dynamic> ProductCatalogLookup { get; }
        public ILookup<dynamic, IDictionary<string, dynamic>> UserDefinedFieldsLookup { get; }

        public BatchData(ISqlMultiReader reader)
        {
            this.CatalogGroups = reader.ReadNext<FetchProductCatalogGroup>().ToList();
            // Lookups return an empty sequence for an absent key, so callers need no existence
            // check.
            this.ProductCatalogLookup = reader.ReadNext<dynamic>().ToLookup(x => (int) x.Id);

            var userDefinedFields = reader.ReadNext<dynamic>()
                .Cast<IDictionary<string, dynamic>>()
                .ToList();

            this.UserDefinedFieldsLookup = userDefinedFields
                .ToLookup(t => t["Id"]);
        }
    }
}
