/*
 * Materializes one batch query into a catalog list plus lookups that join related rows back to a
 * catalog by id. Each ReadNext consumes the next result set, so the order of these lines must
 * match the order in which the query returns them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;

namespace ZenvaLix.Search.Fetchers.ProductCatalogs
{
    internal class BatchData
    {
        public List<FetchProductCatalog> Catalogs { get; }
        public ILookup<int, dynamic> CatalogCategoryLookup { get; }
        public ILookup<int, dynamic> CatalogPriceGroupLookup { get; }
        public ILookup<Tuple<int, string>, dynamic> DescriptionLookup { get; }
        public ILookup<int, dynamic> UserDefinedFieldsLookup { get; }

        public BatchData(ISqlMultiReader reader)
        {
            Catalogs = reader.ReadNext<FetchProductCatalog>().ToList();
            CatalogCategoryLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.Id);
            CatalogPriceGroupLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.Id);
            // Keyed by id and culture code together, and Tuple compares by value, so a lookup with
            // a new Tuple of the same pair finds these rows.
            DescriptionLookup = reader.ReadNext<dynamic>().ToLookup(x => new Tuple<int, string>(x.Id, x.CultureCode));
            UserDefinedFieldsLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.Id);
        }
    }
}
