/*
 * Holds one order shipment for the v2 API: its identity, chosen shipping method, delivery notes
 * and tracking, and the recipient's contact and address details. It has settable properties only
 * and no logic.
 */
namespace ZenvaLix.Transactions.Orders.Models
{
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// A shipment of an order as the v2 API shows it: its address, shipping method and tracking.
    /// </summary>
    public class Shipment : EntityMetaBase
    {
        public int Id { get; set; }

        public string ShipmentName { get; set; }

        /// <summary>
        /// Only the shipping method and the country are typed objects; the name, notes, tracking,
        /// contact and address fields are all plain strings.
        /// </summary>
        public SelectableField ShippingMethod { get; set; }

        public string DeliveryNotes { get; set; }

        public string TrackAndTrace { get; set; }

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

        public Country Country { get; set; }
    }
}
