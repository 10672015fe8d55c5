using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    /// <summary>
    /// The customer of a basket or order.
    /// </summary>
    public class CustomerViewModel
    {
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        [Required]
        public string Id { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
    }
}
