using System.Runtime.Serialization;

namespace ZenvaLix.Dashboard.Models
{
    /// <summary>
    /// A feeditem for near checkout.
    /// </summary>
    [DataContract]
    public class CustomerNearCheckoutFeedItem : FeedItem
    {
        /// <summary>
        /// Name of the customer near checkout.
        /// </summary>
        [DataMember(Name = "customerName")]
        public string CustomerName { get; set; }


        /// <summary>
        /// Phone of the customer near checkout.
        /// </summary>
        [DataMember(Name = "customerPhone")]
        public string CustomerPhone { get; set; }

        /// <summary>
        /// Email.
        /// </summary>
        [DataMember(Name = "email")]
        public string Email { get; set; }
    }
}
