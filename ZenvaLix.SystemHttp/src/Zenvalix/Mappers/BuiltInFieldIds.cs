/*
 * Holds the fixed ids, grouped by resource, under which each built-in field is both described and
 * sent. BuiltInFields parses every id with new Guid, so each must stay a valid guid string or
 * building the field or its value throws. Ids are unique per field, not per name: Email, Tax and
 * Total appear in more than one group, and each group's constant is a separate field with its own
 * id.
 */
namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fixed ids of the built-in fields of the order, payment method and API access resources. The
    /// meta mappers describe each field under its id and the data mappers send its value under the
    /// same id, so clients pair them by it; they must not change.
    /// </summary>
    public static class BuiltInFieldIds
    {
        /// <summary>
        /// Used through AddressFields by both the billing address and shipment mappers, so a
        /// billing and a shipping first name share one id; only Note is billing-only.
        /// </summary>
        public static class Address
        {
            public const string FirstName = "BC140D4B-E452-4BEA-AD91-6F105DF0F07A";
            public const string LastName = "60F23549-193A-496E-8210-E2D259725315";
            public const string Email = "116A0AB0-F5D8-4758-B298-5B3A8F8472D3";
            public const string PhoneNumber = "58D22E09-2590-4239-AF0B-3E91C775C14A";
            public const string MobilePhoneNumber = "B35E6D3C-C9EB-4E7C-A5F6-B319AFE0C54F";
            public const string CompanyName = "C572094A-69B3-46F8-B642-C78F589CF2E7";
            public const string Attention = "B50904CC-E959-4FBE-BD83-89EBF390F019";
            public const string LineOne = "612F8B8F-2D59-41CB-8B4A-E02ED0E1BBE7";
            public const string LineTwo = "0CF52926-4B19-4518-8321-4D4EF578FB1D";
            public const string PostalCode = "104F239A-38BA-44BF-B3AB-370854FD317B";
            public const string City = "BF037B4D-7946-4154-B4AE-58B274C3925C";
            public const string State = "84CF7926-6E4A-4A52-BC7B-F6CB0552F4E7";
            public const string Country = "5E628805-47B7-4045-9840-B0A7B9B43420";
            public const string Note = "D48F1F65-3CA3-4EC4-BCCB-6BC145DECA82";
        }

        /// <summary>
        /// Shipment-only fields; a shipment's address fields take their ids from Address.
        /// ShippingMethod is sent as a selection, with the method's name as value and its guid in
        /// Selected.
        /// </summary>
        public static class Shipment
        {
            public const string ShipmentName = "9D40BB28-8ADE-4C76-989A-B13B06A5ADB3";
            public const string ShippingMethod = "37F421F7-A1A8-4490-8806-BAC22BAC885F";
            public const string DeliveryNote = "CC53BC5C-D00C-4941-8A23-79213195055D";
            public const string TrackAndTrace = "7AFAF335-AB2B-4AF9-8CCC-7F248EBA9A9D";
        }

        /// <summary>
        /// Ids for the order's own fields, which OrderDataMapper writes onto the order object.
        /// Order.Email is a different field from Address.Email.
        /// </summary>
        public static class Order
        {
            public const string OrderNumber = "65219B25-8492-4CEF-B112-98C9C212F02C";
            public const string Customer = "A6114141-253C-4120-8DDD-11A432FF64B0";
            public const string Email = "FD79BF3D-A620-4D24-B8B8-9E799F6B9A75";
            public const string Store = "EB457074-040E-451C-AB5B-E1757AC668C2";
            public const string OrderDate = "8C674DF9-9DE7-480B-A578-03139B747EC9";
            public const string Status = "F10C0DDD-B06B-40A3-9286-24E27ECAF592";
            public const string Currency = "3B519B88-793B-4BAA-961F-F3680C9914F8";
            public const string SubTotal = "FA49DBD2-D788-4087-BE75-0546E541426D";
            public const string DiscountTotal = "5AE0D6DB-7CE0-4A20-9A10-129001675F2A";
            public const string TaxTotal = "444884BF-9C1B-4E54-8E4B-1207968EEE1B";
            public const string ShippingTotal = "805803A5-6BD2-4275-A928-05B8C3B48B29";
            public const string PaymentTotal = "090C87D0-EFC1-4DD6-B048-65218A06814B";
            public const string Total = "23C295C1-A253-4831-8E11-A001011B4276";
            public const string Editable = "4375697B-D7D6-485C-80C2-1E2938F13B77";
        }

        /// <summary>
        /// Ids that OrderLineDataMapper and OrderlineMetaMapper share for an order line; Quantity
        /// and ListPrice are the two fields the meta mapper marks required.
        /// </summary>
        public static class OrderLine
        {
            public const string Name = "5BC1304F-8F82-451E-B0C7-34185A4616C6";
            public const string Sku = "A4BD750A-05AD-4A59-BF00-FC76DE7DF1D1";
            public const string VariantSku = "A581730A-18CE-41A4-A408-F04183436F3E";
            public const string Quantity = "54DA33EE-2176-4D3F-8E69-F8A4FF10C9B2";
            public const string ListPrice = "E7E81600-E592-4AE6-A3B8-0AAFAE816206";
            public const string Tax = "309B3780-32DF-4611-93D9-B0A6A2D86B0D";
            public const string Total = "4BA02DF4-B2B0-4296-B246-18594557688A";
        }

        /// <summary>
        /// Ids that AuditMetaMapper and OrderAuditsDataMapper share for an audit entry's message
        /// and order status.
        /// </summary>
        public static class Audit
        {
            public const string Message = "3A69FFBD-2F00-4A44-95F5-785DEC4730ED";
            public const string OrderStatus = "10BDBF7F-CEAA-4C4B-9D3F-085F15EA2C91";
        }

        /// <summary>
        /// Ids that DiscountMetaMapper and OrderDiscountsDataMapper share for the fields of a
        /// discount given on an order.
        /// </summary>
        public static class Discount
        {
            public const string CampaignName = "E1CFCC41-EC43-44DB-969D-0D1B460B5AC1";
            public const string CampaignItemName = "C1F647E2-F3A8-41DE-B728-C3238B76B66A";
            public const string Description = "965CA99A-3220-42A4-A458-765B48475FC6";
            public const string AmountOffTotal = "8E55DAEA-14ED-4C3F-9C74-E2E4A842CE7E";
        }

        /// <summary>
        /// Ids that PaymentMetaMapper and OrderPaymentsDataMapper share for a payment; Payment.Tax
        /// is a different field from OrderLine.Tax.
        /// </summary>
        public static class Payment
        {
            public const string PaymentMethodName = "9FC4D45E-02C6-4178-9D8B-8EA73996E8C7";
            public const string Amount = "7B545E2C-FF9B-4BAD-AA08-423F437C3A59";
            public const string Fee = "5DB68A7C-9F9A-4929-931B-EA0FE7E0EF34";
            public const string FeeTotal = "1ACF2E96-CA34-48C8-B51C-E97E4FB9BB4F";
            public const string Tax = "4659516A-481F-444E-A382-84BC9AF09F48";
            public const string PaymentStatus = "FBF309A3-BDA2-4537-8E2B-2C8043304295";
            public const string TransactionId = "E3927465-0361-4BB4-B90D-1A457CFB9B0D";
            public const string ReferenceId = "B516D1EC-B0A3-41D2-ACA3-4DF6C217E987";
            public const string Created = "D2886460-2723-4421-80F5-99AD8DC741B0";
        }

        /// <summary>
        /// Ids for the fields of a payment method.
        /// </summary>
        public static class PaymentMethod
        {
            public const string Name = "8B8147A0-C44F-49D7-959B-A4BA0C44C99C";
            public const string FeePercent = "D3C2FFE4-2619-4D1D-9A7B-CF84B3DB1D60";
            public const string Enabled = "3090F22E-03AD-4BEF-976C-2B3E6DEE8CE4";
            public const string Image = "FAB43BE7-3F05-4ED3-9F17-0DE342000990";
            public const string PaymentMethodService = "36B8C8C1-AF0C-4B36-AE6E-29F79302E571";
            public const string Pipeline = "AD32255B-5344-42E6-989F-96EFE7D8BCE0";
        }

        /// <summary>
        /// Ids that ApiAccessMetaMapper and ApiAccessDataMapper share; the value sent under Secret
        /// is the store's client secret.
        /// </summary>
        public static class ApiAccess
        {
            public const string ClientId = "48EA5D26-C2CA-4D78-A721-F11D18C22A63";
            public const string Secret = "BF348BD5-DE1F-45C9-B2F5-49332ADD1929";
        }

        /// <summary>
        /// Id for the uri field of a redirect url.
        /// </summary>
        public static class RedirectUrl
        {
            public const string Uri = "BBB9E1D1-7922-4FA9-8D9F-2BF616286059";
        }
    }
}
