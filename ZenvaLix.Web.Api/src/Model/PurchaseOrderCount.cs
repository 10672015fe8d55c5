/*
 * Counts orders for one product catalog group, sent as productCatalogGroupName and orderCount.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class PurchaseOrderCount
    {
        [DataMember(Name = "productCatalogGroupName")]
        public string ProductCatalogGroupName { get; set; }

        [DataMember(Name = "orderCount")]
        public int OrderCount { get; set; }
    }
}
