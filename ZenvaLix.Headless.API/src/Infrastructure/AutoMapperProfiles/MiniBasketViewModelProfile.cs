/*
 * Configures AutoMapper to build the compact basket view model, MiniBasketViewModel, from a
 * purchase order and from four operation results that each carry the order in a Basket property.
 * The four result maps repeat the purchase-order rules member for member, but read each value
 * through Basket instead of from the source itself. A change to one basket map usually has to be
 * copied to the other four. Order lines and custom properties are ignored in every basket map. A
 * separate map turns one order property into a custom-property view model for whatever code fills
 * that list.
 */
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    /// <summary>
    /// Deriving from AutoMapper's Profile lets these maps be added to a mapper configuration as one
    /// unit.
    /// </summary>
    public class MiniBasketViewModelProfile : Profile
    {
        /// <summary>
        /// AutoMapper runs this constructor when the profile is added to a configuration, not on
        /// each Map call, so every rule has to be declared here.
        /// </summary>
        public MiniBasketViewModelProfile()
        {
            // Id is taken from BasketId and Vat from VAT, so neither depends on name matching.
            // Ignore on CustomProperties and OrderLines marks them as deliberately unmapped, which
            // keeps configuration validation from reporting them. A mapped result holds whatever
            // the view model's own construction leaves in those two members, and the caller must
            // fill them.
            CreateMap<ZenvaLix.EntitiesV2.PurchaseOrder, MiniBasketViewModel>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.BasketId))
                .ForMember(dest => dest.CustomProperties, opt => opt.Ignore())
                .ForMember(dest => dest.CultureCode, opt => opt.MapFrom(src => src.CultureCode))
                .ForMember(dest => dest.CreatedDate, opt => opt.MapFrom(src => src.CreatedDate))
                .ForMember(dest => dest.Discount, opt => opt.MapFrom(src => src.Discount))
                .ForMember(dest => dest.DiscountTotal, opt => opt.MapFrom(src => src.DiscountTotal))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.Note))
                .ForMember(dest => dest.OrderLines, opt => opt.Ignore())
                .ForMember(dest => dest.OrderTotal, opt => opt.MapFrom(src => src.OrderTotal))
                .ForMember(dest => dest.PaymentTotal, opt => opt.MapFrom(src => src.PaymentTotal))
                .ForMember(dest => dest.ShippingTotal, opt => opt.MapFrom(src => src.ShippingTotal))
                .ForMember(dest => dest.SubTotal, opt => opt.MapFrom(src => src.SubTotal))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.VAT));
            // Mirrors the purchase-order map above, but every value is read one level down. For
            // example, Id becomes src.Basket.BasketId rather than a member of the result itself.
            // Nothing from the result type other than Basket reaches the view model.
            CreateMap<AddAddressOutput, MiniBasketViewModel>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Basket.BasketId))
                .ForMember(dest => dest.CustomProperties, opt => opt.Ignore())
                .ForMember(dest => dest.CultureCode, opt => opt.MapFrom(src => src.Basket.CultureCode))
                .ForMember(dest => dest.CreatedDate, opt => opt.MapFrom(src => src.Basket.CreatedDate))
                .ForMember(dest => dest.Discount, opt => opt.MapFrom(src => src.Basket.Discount))
                .ForMember(dest => dest.DiscountTotal, opt => opt.MapFrom(src => src.Basket.DiscountTotal))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.Basket.Note))
                .ForMember(dest => dest.OrderLines, opt => opt.Ignore())
                .ForMember(dest => dest.OrderTotal, opt => opt.MapFrom(src => src.Basket.OrderTotal))
                .ForMember(dest => dest.PaymentTotal, opt => opt.MapFrom(src => src.Basket.PaymentTotal))
                .ForMember(dest => dest.ShippingTotal, opt => opt.MapFrom(src => src.Basket.ShippingTotal))
                .ForMember(dest => dest.SubTotal, opt => opt.MapFrom(src => src.Basket.SubTotal))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.Basket.VAT));
            // The add-to-basket result is flattened the same way. Totals are copied from the
            // basket it carries and are not recomputed here.
            CreateMap<AddToBasketOutput, MiniBasketViewModel>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Basket.BasketId))
                .ForMember(dest => dest.CustomProperties, opt => opt.Ignore())
                .ForMember(dest => dest.CultureCode, opt => opt.MapFrom(src => src.Basket.CultureCode))
                .ForMember(dest => dest.CreatedDate, opt => opt.MapFrom(src => src.Basket.CreatedDate))
                .ForMember(dest => dest.Discount, opt => opt.MapFrom(src => src.Basket.Discount))
                .ForMember(dest => dest.DiscountTotal, opt => opt.MapFrom(src => src.Basket.DiscountTotal))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.Basket.Note))
                .ForMember(dest => dest.OrderLines, opt => opt.Ignore())
                .ForMember(dest => dest.OrderTotal, opt => opt.MapFrom(src => src.Basket.OrderTotal))
                .ForMember(dest => dest.PaymentTotal, opt => opt.MapFrom(src => src.Basket.PaymentTotal))
                .ForMember(dest => dest.ShippingTotal, opt => opt.MapFrom(src => src.Basket.ShippingTotal))
                .ForMember(dest => dest.SubTotal, opt => opt.MapFrom(src => src.Basket.SubTotal))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.Basket.VAT));
            // The delete-order-line result uses the same member list and the same two ignored
            // members. The returned view model therefore shows only the basket's header and
            // totals, never its remaining lines.
            CreateMap<DeleteOrderLineOutput, MiniBasketViewModel>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Basket.BasketId))
                .ForMember(dest => dest.CustomProperties, opt => opt.Ignore())
                .ForMember(dest => dest.CultureCode, opt => opt.MapFrom(src => src.Basket.CultureCode))
                .ForMember(dest => dest.CreatedDate, opt => opt.MapFrom(src => src.Basket.CreatedDate))
                .ForMember(dest => dest.Discount, opt => opt.MapFrom(src => src.Basket.Discount))
                .ForMember(dest => dest.DiscountTotal, opt => opt.MapFrom(src => src.Basket.DiscountTotal))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.Basket.Note))
                .ForMember(dest => dest.OrderLines, opt => opt.Ignore())
                .ForMember(dest => dest.OrderTotal, opt => opt.MapFrom(src => src.Basket.OrderTotal))
                .ForMember(dest => dest.PaymentTotal, opt => opt.MapFrom(src => src.Basket.PaymentTotal))
                .ForMember(dest => dest.ShippingTotal, opt => opt.MapFrom(src => src.Basket.ShippingTotal))
                .ForMember(dest => dest.SubTotal, opt => opt.MapFrom(src => src.Basket.SubTotal))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.Basket.VAT));
            // The update-order-line result follows the same pattern. Keeping all five maps
            // identical means callers get the same MiniBasketViewModel shape from any basket
            // operation.
            CreateMap<UpdateOrderLineOutput, MiniBasketViewModel>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Basket.BasketId))
                .ForMember(dest => dest.CustomProperties, opt => opt.Ignore())
                .ForMember(dest => dest.CultureCode, opt => opt.MapFrom(src => src.Basket.CultureCode))
                .ForMember(dest => dest.CreatedDate, opt => opt.MapFrom(src => src.Basket.CreatedDate))
                .ForMember(dest => dest.Discount, opt => opt.MapFrom(src => src.Basket.Discount))
                .ForMember(dest => dest.DiscountTotal, opt => opt.MapFrom(src => src.Basket.DiscountTotal))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.Basket.Note))
                .ForMember(dest => dest.OrderLines, opt => opt.Ignore())
                .ForMember(dest => dest.OrderTotal, opt => opt.MapFrom(src => src.Basket.OrderTotal))
                .ForMember(dest => dest.PaymentTotal, opt => opt.MapFrom(src => src.Basket.PaymentTotal))
                .ForMember(dest => dest.ShippingTotal, opt => opt.MapFrom(src => src.Basket.ShippingTotal))
                .ForMember(dest => dest.SubTotal, opt => opt.MapFrom(src => src.Basket.SubTotal))
                .ForMember(dest => dest.Vat, opt => opt.MapFrom(src => src.Basket.VAT));
            // The property's Guid becomes Id, and Key and Value are copied unchanged. No rule
            // above links this map to MiniBasketViewModel.CustomProperties, which stays ignored
            // there. Filling that list needs a separate mapping call over the order's properties.
            CreateMap<ZenvaLix.EntitiesV2.OrderProperty, CustomPropertyViewModel>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.Key, opt => opt.MapFrom(src => src.Key))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Value));
        }
    }
}
