/*
 * Customer details shown on a basket or order: id, names, email and phone number.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class CustomerOutput
    {
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public Guid Id { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
    }
}
