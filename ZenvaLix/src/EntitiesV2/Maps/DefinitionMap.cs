/*
 * Maps definitions, which group fields and relations under an optional definition type, cached
 * read-write in the catalog region.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DefinitionMap : BaseClassMap<Definition>
    {
        public DefinitionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.DefinitionId);
            Map(x => x.Name);
            Map(x => x.Description).Not.Nullable();
            Map(x => x.Deleted).Not.Nullable();
            Map(x => x.SortOrder);
            Map(x => x.CreatedOn);
            Map(x => x.CreatedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.ModifiedBy);
            Map(x => x.BuiltIn);
			Map(x => x.Guid);
            // Fields and relations are inverse sets whose orphans are deleted. Both load in
            // batches of ReferencedDefinitionsBatchSize, so opening one collection also fills the
            // same collection on other loaded definitions, instead of running one query per
            // definition.
            HasMany(x => x.DefinitionFields).AsSet().BatchSize(DatabaseConstants.ReferencedDefinitionsBatchSize).Inverse().Cascade.AllDeleteOrphan().Cache.ReadWrite();
            HasMany(x => x.DefinitionRelations).AsSet().BatchSize(DatabaseConstants.ReferencedDefinitionsBatchSize).Inverse().Cascade.AllDeleteOrphan().Cache.ReadWrite();

            References(x => x.DefinitionType);
        }
    }
}
