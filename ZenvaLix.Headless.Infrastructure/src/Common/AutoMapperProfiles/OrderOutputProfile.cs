/*
 * Registers the AutoMapper maps that turn a stored purchase order and its parts into domain
 * outputs. The same PurchaseOrder feeds both a basket output and an order output, which differ in
 * where their Id comes from. AutoMapper uses the element maps below whenever it meets one of those
 * entity types while mapping.
 */
using AutoMapper;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Common.AutoMapperProfiles
{
    /// <summary>
    /// A basket or an order and its parts as output. Every entity's Guid becomes its Id; the
    /// properties of the order and of its lines are filled by the callers after mapping.
    /// </summary>
    public class OrderOutputProfile : Profile
    {
        public OrderOutputProfile()
        {
            // A basket's Id comes from BasketId rather than OrderGuid. VAT is renamed to Vat, and
            // BasketProperties is left unset for the caller to fill.
            CreateMap<PurchaseOrder, GetBasketOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.BasketId))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.VAT))
                .ForMember(dest => dest.BasketProperties, opt => opt.Ignore());

            // The same entity yields an order whose Id comes from OrderGuid, so basket and order
            // outputs of one purchase order carry different Ids.
            CreateMap<PurchaseOrder, GetOrderOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.OrderGuid))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.VAT))
                .ForMember(dest => dest.OrderProperties, opt => opt.Ignore());

            // The line's price group and catalog are the properties the add-to-basket pipeline
            // stores on it.
            CreateMap<OrderLine, OrderLineOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.VAT))
                .ForMember(dest => dest.VatRate, opt => opt.MapFrom(src => src.VATRate))
                .ForMember(dest => dest.PriceGroupId, opt => opt.MapFrom(src => src["_priceGroupId"]))
                .ForMember(dest => dest.ProductCatalogId, opt => opt.MapFrom(src => src["_productCatalogId"]))
                .ForMember(dest => dest.OrderLineProperties, opt => opt.Ignore());

            // ShipmentTotal is renamed to ShipmentPriceTotal, and the other shipment fields are
            // copied by name.
            CreateMap<Shipment, ShipmentOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.ShipmentPriceTotal, opt => opt.MapFrom(src => src.ShipmentTotal));

            // Targets PurchaseOrderShippingMethodOutput, a type separate from the priced
            // ShippingMethodOutput, which no map in this profile fills.
            CreateMap<ShippingMethod, PurchaseOrderShippingMethodOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid));

            CreateMap<OrderAddress, OrderAddressOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid));

            // Culture is renamed to CultureCode; addresses get their country through this map.
            CreateMap<Country, CountryOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.CultureCode, opt => opt.MapFrom(src => src.Culture));

            // Copies the ISO code explicitly from ISOCode to IsoCode.
            CreateMap<Currency, BillingCurrencyOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.IsoCode, opt => opt.MapFrom(src => src.ISOCode));

            // Customer fields other than Id are copied by matching name, so CustomerOutput must
            // use the entity's own names for them.
            CreateMap<Customer, CustomerOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid));

            // A discount's promotion name comes from CampaignItemName.
            CreateMap<Discount, DiscountOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.PromotionName, opt => opt.MapFrom(src => src.CampaignItemName));

            CreateMap<OrderStatus, OrderStatusOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid));

            // As with the status map, only Id is renamed here, and every other field relies on a
            // source member of the same name.
            CreateMap<OrderProperty, OrderPropertyOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid));
        }
    }
}
