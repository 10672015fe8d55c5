/*
 * Carries the fields of the address request together with the basket, store ids and culture.
 * AddressInputProfile copies it to AddPipelineAddressInput by matching names, so a field renamed
 * here is no longer copied.
 */
using System;
using System.Globalization;

namespace ZenvaLix.Headless.Domain
{
    /// <summary>
    /// An address for a basket of a store, with the fields of the address request.
    /// </summary>
    public class AddAddressInput
    {
        public Guid BasketId { get; set; }
        /// <summary>
        /// StoreId, LegacyStoreId and CultureInfo have no counterpart in AddPipelineAddressInput,
        /// so that map leaves them behind.
        /// </summary>
        public Guid StoreId { get; set; }
        public int LegacyStoreId { get; set; }
        public CultureInfo CultureInfo { get; set; }
        public Guid CountryId { get; set; }
        public string Attention { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string MobileNumber { get; set; }
        public string PhoneNumber { get; set; }
        public string PostalCode { get; set; }
        public string State { get; set; }
    }
}
