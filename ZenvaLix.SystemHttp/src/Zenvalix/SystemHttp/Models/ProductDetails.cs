/*
 * Holds a product's metadata, its SKU and variant SKU, its names and descriptions, and its primary
 * and thumbnail images, each wrapped in a typed property object.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    [DataContract]
    public class ProductDetails
    {
        public MetaData Meta { get; set; }

        public TextProperty Sku { get; set; }

        public TextProperty Name { get; set; }

        public TextProperty VariantSku { get; set; }

        public TextProperty DisplayName { get; set; }

        public TextProperty ShortDescription { get; set; }

        public TextProperty LongDescription { get; set; }

        public MediaProperty PrimaryImage { get; set; }

        public MediaProperty ThumbnailImage { get; set; }
    }
}
