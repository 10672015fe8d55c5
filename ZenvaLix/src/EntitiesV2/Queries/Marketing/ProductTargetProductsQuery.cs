/*
 * Turns a semicolon-separated SKU string into product rows. Each entry is either "Sku" or
 * "Sku|VariantSku". Each entry becomes an AND of SKU and variant conditions, and the entries are
 * joined with OR. Results are projected into ProductView with the parent's name as FamilyName.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
    public class ProductView
    {
        public string Sku { get; set; }
        public string VariantSku { get; set; }
        public string Name { get; set; }
        public string FamilyName { get; set; }
        public int ProductId { get; set; }
        public int ParentProductId { get; set; }
        public bool HasChildren { get; set; }
    }

    public class ProductTargetProductsQuery : ICannedQuery<ProductView>
    {
        private readonly string _skus;

        public ProductTargetProductsQuery(string skus)
        {
            _skus = skus;
        }

        public IEnumerable<ProductView> Execute(ISession session)
        {
            // A null or empty string returns an empty list without a query.
            if (string.IsNullOrEmpty(_skus))
            {
                return new List<ProductView>();
            }
            var productCriteria = session.CreateCriteria(typeof(Product));
            // A left join keeps products without a parent; their FamilyName is then null.
            productCriteria.CreateAlias("ParentProduct", "parentProduct", JoinType.LeftOuterJoin);
            // Only Name, ProductId, Sku, VariantSku and FamilyName are projected, so
            // ParentProductId and HasChildren keep their defaults of 0 and false.
            productCriteria.SetProjection(Projections.ProjectionList()
                .Add(Projections.Property("Name"), "Name")
                .Add(Projections.Property("ProductId"), "ProductId")
                .Add(Projections.Property("Sku"), "Sku")
                .Add(Projections.Property("VariantSku"), "VariantSku")
                .Add(Projections.Property("Name"), "Name")
                .Add(Projections.Property("parentProduct.Name"), "FamilyName"));

            var skuCriteria = new List<Junction>();
            var parsedSkus = new List<string>();
            // Empty entries are dropped: "A;;B|1;" yields "A" and "B|1".
            var skuList = _skus.Split(new[] {";"}, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var sku in skuList)
            {
                parsedSkus.Add(sku);
            }

            foreach (var parsedSku in parsedSkus)
            {
                // Segments after the second '|' are ignored. "B|1" matches Sku "B" with VariantSku
                // "1".
                var values = parsedSku.Split('|');
                var con = Restrictions.Conjunction()
                    .Add(Restrictions.Eq("Sku", values[0]));
                // "A" has no variant part, so it matches only products whose VariantSku is null.
                // "A|" gives an empty string and matches VariantSku "" instead.
                var variantSku = values.Length == 1 ? null : values[1];
                if (variantSku == null)
                {
                    con.Add(Restrictions.IsNull("VariantSku"));
                }
                else
                {
                    con.Add(Restrictions.Eq("VariantSku", variantSku));
                }

                skuCriteria.Add(con);
            }

            // A product matches if it fits any one of the entries.
            var disjunction = Restrictions.Disjunction();
            foreach (var criteria in skuCriteria)
            {
                disjunction.Add(criteria);
            }

            productCriteria.Add(disjunction);

            var futureProduct = productCriteria
                .SetResultTransformer(Transformers.AliasToBean(typeof(ProductView)))
                .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
                .Future<ProductView>();

            // ToList runs the future query.
            return futureProduct.ToList();
        }
    }
}
