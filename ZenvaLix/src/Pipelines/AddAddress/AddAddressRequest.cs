using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.AddAddress
{
    /// <summary>
    /// The address to add to PurchaseOrder under AddressName. When ExistingOrderAddress is set,
    /// that address is updated instead of a new one being created.
    /// </summary>
    public class AddAddressRequest : PipelineRequest
    {
        public PurchaseOrder PurchaseOrder { get; set; }
        public OrderAddress ExistingOrderAddress { get; set; }
        public string AddressName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string MobilePhoneNumber { get; set; }
        public string Company { get; set; }
        public string Attention { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public int CountryId { get; set; }
    }
}
