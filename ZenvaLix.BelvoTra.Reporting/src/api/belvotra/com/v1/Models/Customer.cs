using System;

namespace api.belvotra.com.v1.Models
{
    /// <summary>
    /// A container class for BelvoTra customer entities
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// The customer reference (email address)
        /// </summary>
        public string RetailerReference { get; set; }
        /// <summary>
        /// The title of the customer
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// The first name of the customer
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// The middle name of the customer
        /// </summary>
        public string MiddleName { get; set; }
        /// <summary>
        /// The last name of the customer
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// The address of the customer
        /// </summary>
        public Address Address { get; set; }
        /// <summary>
        /// The email address of the customer
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// The mobile phone number of the customer
        /// </summary>
        public string MobilePhone { get; set; }
        /// <summary>
        /// The home phone number of the customer
        /// </summary>
        public string HomePhone { get; set; }
        /// <summary>
        /// The work phone number of the customer
        /// </summary>
        public string WorkPhone { get; set; }
        /// <summary>
        /// The other phone number of the customer
        /// </summary>
        public string OtherPhone { get; set; }
        /// <summary>
        /// Timestamp of when the customer data was created.
        /// </summary>
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// The date of birth for the customer
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        /// <summary>
        /// The gender of the customer 
        /// </summary>
        /// <remarks>
        /// Acceptable values are 'M' or 'F'
        /// </remarks>
        public string Gender { get; set; }
    }
}
