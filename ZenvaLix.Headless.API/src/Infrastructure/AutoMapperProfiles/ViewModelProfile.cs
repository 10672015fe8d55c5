/*
 * Registers AutoMapper maps from domain outputs to the view models sent to the client. Most maps
 * rely on copying same-named members. The child maps for countries, price groups, payment method
 * parts, order lines, addresses and the rest let AutoMapper convert nested objects and collections
 * inside the parent maps.
 */
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    /// <summary>
    /// Output as the view models sent to the client, member by member under the same names, but
    /// for the paging tokens and the custom properties.
    /// </summary>
    public class ViewModelProfile : Profile
    {
        public ViewModelProfile()
        {
            CreateMap<CountriesOutput, CountriesViewModel>();
            CreateMap<CountryOutput, CountryViewModel>();

            // NextPagingToken reaches the client as PagingToken; because the names differ, the
            // member would stay unset without MapFrom.
            CreateMap<PriceGroupsOutput, PriceGroupsViewModel>()
                .ForMember(dest => dest.PagingToken, opt => opt.MapFrom(src => src.NextPagingToken));
            CreateMap<PriceGroupOutput, PriceGroupViewModel>();

            CreateMap<PaymentMethodsOutput, PaymentMethodsViewModel>();
            CreateMap<PaymentMethodOutput, PaymentMethodViewModel>();
            CreateMap<FeeOutput, FeeViewModel>();
            CreateMap<PaymentMethodPropertyOutput, PaymentMethodPropertyViewModel>();

            CreateMap<CreatePaymentOutput, CreatePaymentViewModel>();

            // Properties becomes CustomProperties, and each item goes through the
            // OrderPropertyOutput map on the next line, so that map must exist for the collection
            // to convert.
            CreateMap<GetOrderPropertiesOutput, CustomPropertiesViewModel>()
                .ForMember(dest => dest.CustomProperties, opt => opt.MapFrom(src => src.Properties));
            CreateMap<OrderPropertyOutput, CustomPropertyViewModel>();

            CreateMap<GetBasketOutput, GetBasketViewModel>()
                .ForMember(dest => dest.CustomProperties, opt => opt.MapFrom(src => src.BasketProperties));
            // Two collections are renamed, OrderAddresses to AdditionalAddresses and
            // OrderProperties to CustomProperties. Their items are converted by whichever element
            // maps in this profile match their types.
            CreateMap<GetOrderOutput, GetOrderViewModel>()
                .ForMember(dest => dest.AdditionalAddresses, opt => opt.MapFrom(src => src.OrderAddresses))
                .ForMember(dest => dest.CustomProperties, opt => opt.MapFrom(src => src.OrderProperties));
            CreateMap<OrderLineOutput, OrderLineViewModel>()
                .ForMember(dest => dest.CustomProperties, opt => opt.MapFrom(src => src.OrderLineProperties));
            CreateMap<OrderAddressOutput, OrderAddressViewModel>();
            CreateMap<CustomerOutput, CustomerViewModel>();
            CreateMap<BillingCurrencyOutput, BillingCurrencyViewModel>();
            CreateMap<DiscountOutput, DiscountViewModel>();
            CreateMap<ShipmentOutput, ShipmentViewModel>();
            CreateMap<PurchaseOrderShippingMethodOutput, PurchaseOrderShippingMethodViewModel>();
            CreateMap<OrderStatusOutput, OrderStatusViewModel>();
        }
    }
}
