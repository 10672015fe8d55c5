using System.Runtime.Serialization;

namespace ZenvaLix.Dashboard.Models
{
    /// <summary>
    /// A feeditem for new Customers
    /// </summary>
    [DataContract]
    public class NewCustomerFeedItem : FeedItem
    {
        /// <summary>
        /// Name of the new customer.
        /// </summary>
        [DataMember(Name = "customerName")]
        public string CustomerName { get; set; }
    }
}
