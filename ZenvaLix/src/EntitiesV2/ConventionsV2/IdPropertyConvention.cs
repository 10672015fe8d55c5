/*
 * Marks each mapped property whose name ends in "Id" as generated on insert, so NHibernate leaves
 * it out of INSERT statements and reads the database value back afterwards.
 */
namespace ZenvaLix.EntitiesV2.ConventionsV2
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.AcceptanceCriteria;
    using FluentNHibernate.Conventions.Inspections;
    using FluentNHibernate.Conventions.Instances;

    public class IdPropertyConvention : IPropertyConvention, IConventionAcceptance<IPropertyInspector>
    {
        public void Accept(IAcceptanceCriteria<IPropertyInspector> criteria)
        {
            // Any name ending in "Id" matches, e.g. "CatalogId", while "Identifier" does not; the
            // comparison is case-sensitive.
            criteria.Expect(x => x.Name.EndsWith("Id"));
        }

        public void Apply(IPropertyInstance instance)
        {
            instance.Generated.Insert();
        }
    }
}
