using System.Runtime.Serialization;

namespace ZenvaLix.Dashboard.Models
{
    /// <summary>
    /// A feeditem for Order placed triggered
    /// </summary>
    [DataContract]
    public class OrderPlacedFeedItem : FeedItem
    {
        /// <summary>
        /// Name of the customer.
        /// </summary>
        [DataMember(Name = "customerName")]
        public string CustomerName { get; set; }


        /// <summary>
        /// Iso code of the amount being displayed.
        /// </summary>
        [DataMember(Name = "isoCode")]
        public string IsoCode { get; set; }


        /// <summary>
        /// Amount of the order.
        /// </summary>
        [DataMember(Name = "amount")]
        public decimal Amount { get; set; }
      
        /// <summary>
        /// Order number
        /// </summary>
        [DataMember(Name = "orderNumber")]
        public string OrderNumber { get; set; }
    }
}
