/*
 * Holds a catalog's metadata and its editable settings, wrapped in typed property objects, plus a
 * plain integer sort order, a default price group, the allowed price groups and the catalog's
 * definition.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class CatalogDetails
    {
        public MetaData Meta { get; set; }

        public TextProperty Name { get; set; }

        public BooleanProperty DisplayOnWebsite { get; set; }

        public BooleanProperty ShowPricesIncludingVAT { get; set; }

        public TextProperty DisplayName { get; set; }

        public int SortOrder { get; set; }

        public SingleSelectProperty DefaultPriceGroup { get; set; }

        public MultiSelectProperty AllowedPriceGroups { get; set; }

        public DefinitionProperty Definition { get; set; }
    }
}
