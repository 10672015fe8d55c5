namespace api.belvotra.com.v1.Models
{
    /// <summary>
    /// A container class for BelvoTra address entities
    /// </summary>
    public class Address
    {
        /// <summary>
        /// The first line of the address
        /// </summary>
        public string Line1 { get; set; }
        /// <summary>
        /// The second line of the address
        /// </summary>
        public string Line2 { get; set; }
        /// <summary>
        /// The third line of the address
        /// </summary>
        public string Line3 { get; set; }
        /// <summary>
        /// The city of the address
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// The county of the address
        /// </summary>
        public string County { get; set; }
        /// <summary>
        /// The post code of the address
        /// </summary>
        public string Postcode { get; set; }
        /// <summary>
        /// The two letter ISO code of the country
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// The phone of the address
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// The name of the company belonging to the address
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// The phone number of the address
        /// </summary>
        public string PhoneNumber { get; set; }
    }
}
