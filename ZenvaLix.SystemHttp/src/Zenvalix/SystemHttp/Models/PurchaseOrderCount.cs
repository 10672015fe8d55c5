using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Number of orders of one store.
    /// </summary>
    [DataContract]
    public class PurchaseOrderCount
    {
        [DataMember(Name = "productCatalogGroupName")]
        public string ProductCatalogGroupName { get; set; }

        [DataMember(Name = "orderCount")]
        public int OrderCount { get; set; }
    }
}
