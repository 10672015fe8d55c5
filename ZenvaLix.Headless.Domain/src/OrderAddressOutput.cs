/*
 * OrderOutputProfile fills this from an OrderAddress, taking Id from the entity's Guid and the
 * other fields by matching name.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    /// <summary>
    /// An address of a basket or order, as the order address holds it.
    /// </summary>
    public class OrderAddressOutput
    {
        public Guid Id { get; set; }
        public string AddressName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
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
        /// Filled through the Country-to-CountryOutput map, so its Id comes from the country's Guid
        /// and its CultureCode from Culture.
        /// </summary>
        public CountryOutput Country { get; set; }
    }
}
