using System.Runtime.Serialization;

namespace ZenvaLix.Dashboard.Models
{
    /// <summary>
    /// A feeditem for returning customer triggered
    /// </summary>
    [DataContract]
    public class ReturningCustomerFeedItem : FeedItem
    {
        /// <summary>
        /// Name of the returning customer
        /// </summary>
        [DataMember(Name = "customerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// Amount of the order.
        /// </summary>
        [DataMember(Name = "orderAmount")]
        public decimal OrderAmount { get; set; }
    }
}
