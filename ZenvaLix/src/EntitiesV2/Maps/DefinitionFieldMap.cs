/*
 * Maps the fields of a definition, with their flags, sort order, default value and data type,
 * cached read-write in the catalog region.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DefinitionFieldMap : BaseClassMap<DefinitionField>
    {
        public DefinitionFieldMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.DefinitionFieldId);
            Map(x => x.Name);
            Map(x => x.DisplayOnSite);
            Map(x => x.Multilingual);
            Map(x => x.RenderInEditor);
            Map(x => x.Searchable);
            Map(x => x.SortOrder);
            Map(x => x.Deleted);
            Map(x => x.DefaultValue).Length(4001);
            Map(x => x.BuiltIn);
			Map(x => x.Guid);

            References(x => x.DataType).Cascade.SaveUpdate();
            References(x => x.Definition).Cascade.SaveUpdate();
            // The collection is not inverse, so NHibernate sets each description's foreign key
            // from this side with an update after the insert; orphaned descriptions are deleted.
            HasMany(x => x.DefinitionFieldDescriptions).Cascade.AllDeleteOrphan().Cache.ReadWrite();
        }
    }
}
