/*
 * Holds one address for the API's responses. Its fields match those of OrderAddressOutput, except
 * that Id is a string here and Country is a CountryViewModel.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    /// <summary>
    /// An address of a basket or order.
    /// </summary>
    public class OrderAddressViewModel
    {
        /// <summary>
        /// Id is the only required member, so every other field, the country included, may be left
        /// null.
        /// </summary>
        [Required]
        public string Id { get; set; }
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
        public CountryViewModel Country { get; set; }
    }
}
