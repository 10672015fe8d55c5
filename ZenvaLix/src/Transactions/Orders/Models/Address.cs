/*
 * Holds billing address values as plain strings; IOrderService's GetOrderBilling returns it
 * wrapped in GetOrderResourceResponse.
 */
namespace ZenvaLix.Transactions.Orders.Models
{
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// An order's billing address as the v2 API shows it, with the order's note.
    /// </summary>
    public class Address : EntityMetaBase
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public string MobilePhoneNumber { get; set; }

        public string CompanyName { get; set; }

        public string Attention { get; set; }

        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        /// <summary>
        /// Unlike the other fields, Country is a Country object rather than text, so callers read
        /// its members instead of a name string.
        /// </summary>
        public Country Country { get; set; }

        public string Note { get; set; }
    }
}
