/*
 * Contract for a postal address with contact details: person and company names, email and phone
 * numbers, two street lines, postal code, city, state and Country. It also has a read-only
 * AddressId and an AddressName label.
 */
namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Address fields shared by customer addresses and order addresses.
    /// </summary>
    public interface IAddress
    {
        int AddressId { get; }

        string FirstName { get; set; }
        string LastName { get; set; }
        string EmailAddress { get; set; }
        string PhoneNumber { get; set; }
        string MobilePhoneNumber { get; set; }

        string Line1 { get; set; }
        string Line2 { get; set; }
        string PostalCode { get; set; }
        string City { get; set; }
        string State { get; set; }

        string Attention { get; set; }
        string CompanyName { get; set; }

        string AddressName { get; set; }

        Country Country { get; set; }
    }
}
