/*
 * Carries an address sent by the client. Every member is a string with no annotations, so a
 * missing value binds as null. InputProfile copies these members to AddAddressInput by matching
 * names.
 */
namespace ZenvaLix.Headless.API.Models.V1.Request
{
    /// <summary>
    /// Body of an address; AddressRequestValidator holds its rules.
    /// </summary>
    public class AddressRequest
    {
        public string Attention { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string CountryId { get; set; }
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
