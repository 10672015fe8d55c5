/*
 * Maps the row that links a category to a product. The row is identified by the category and
 * product together and also carries a sort order.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class CategoryProductRelationMap: ClassMap<CategoryProductRelation>
    {
        public CategoryProductRelationMap()
        {
            CompositeId()
                .KeyReference(x => x.Category, "CategoryId")
                .KeyReference(x => x.Product, "ProductId");
            // The raw id columns are read-only because the key references above already write
            // them.
            Map(x => x.ProductId).ReadOnly();
            Map(x => x.CategoryId).ReadOnly();
            Map(x => x.SortOrder);
            References(x => x.Product);
            References(x => x.Category);
        }
    }
}
