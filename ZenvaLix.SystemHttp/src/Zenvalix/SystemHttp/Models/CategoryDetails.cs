using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Shape for the category detail screen; like CatalogDetails it is turned into a dynamic
    /// object before it is written.
    /// </summary>
    [DataContract]
    public class CategoryDetails
    {
        public MetaData Meta { get; set; }

        public TextProperty Name { get; set; }

        public TextProperty DisplayName { get; set; }

        public BooleanProperty DisplayOnWebsite { get; set; }

        public TextProperty Description { get; set; }

        public MediaProperty Media { get; set; }

        public DefinitionProperty Definition { get; set; }
    }
}
