/*
 * Materializes one batch query into a product list plus lookups that join related rows to a
 * product: categories, relations, prices and price groups by id, descriptions by id and culture
 * code, variants by parent product id, and user-defined fields. Each ReadNext consumes the next
 * result set, so the order of these lines must match the order in which the query returns them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;

namespace ZenvaLix.Search.Fetchers.Products
{
    internal class BatchData
    {
        public List<FetchProduct> Products { get; }
        public ILookup<int, dynamic> ProductCategoryLookup { get; }
        public ILookup<int, dynamic> ProductRelationLookup { get; }
        public ILookup<int, dynamic> VariantsLookup { get; }
        public ILookup<Tuple<int, string>, dynamic> ProductDescriptionLookup { get; }
        public ILookup<int, dynamic> ProductPricesLookup { get; }
        public ILookup<int, dynamic> PriceGroupsLookup { get; }
        public ILookup<dynamic, IDictionary<string, object>> UserDefinedFieldsLookup { get; }
        public ILookup<dynamic, IDictionary<string, object>> VariantsUserDefinedFieldsLookup { get; }

        public BatchData(ISqlMultiReader reader)
        {
            Products = reader.ReadNext<FetchProduct>().ToList();
            ProductCategoryLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.Id);
            ProductRelationLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.Id);
            VariantsLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.ParentProductId);
            ProductDescriptionLookup = reader.ReadNext<dynamic>().ToLookup(x => new Tuple<int, string>(x.Id, x.CultureCode));
            ProductPricesLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.Id);
            PriceGroupsLookup = reader.ReadNext<dynamic>().ToLookup(x => (int)x.Id);

            // The last result set is read once into a list and indexed twice, by its Guid column
            // and by its ParentProductId column. Each row must be castable to IDictionary<string,
            // object>, or Cast throws.
            List<IDictionary<string, object>> readNext = reader.ReadNext<dynamic>().Cast<IDictionary<string, object>>().ToList();
            UserDefinedFieldsLookup = readNext.ToLookup(t => t["Guid"]);
            VariantsUserDefinedFieldsLookup = readNext.ToLookup(t => t["ParentProductId"]);
        }
    }
}
