/*
 * An AutoMapper profile that shapes domain shipping-method output into API view models, for both
 * the paged list and each method in it.
 */
namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    using AutoMapper;
    using ZenvaLix.Headless.API.Models.V1.ViewModels;
    using ZenvaLix.Headless.Domain;

    public class ShippingMethodsViewModelProfile : Profile
    {
        public ShippingMethodsViewModelProfile()
        {
            CreateMap<ShippingMethodsOutput, ShippingMethodsViewModel>()
                .ForMember(dest => dest.PagingToken, opt => { opt.MapFrom(src => src.NextPagingToken); })
                .ForMember(dest => dest.ShippingMethods, opt => { opt.MapFrom(src => src.ShippingMethods); });

            CreateMap<ShippingMethodOutput, ShippingMethodViewModel>()
                .ForMember(dest => dest.Description, opt => { opt.MapFrom(src => src.Description); })
                .ForMember(dest => dest.Id, opt => { opt.MapFrom(src => src.Id); })
                .ForMember(dest => dest.ImageUrl, opt => { opt.MapFrom(src => src.ImageUrl); })
                .ForMember(dest => dest.Price, opt => { opt.MapFrom(src => new PriceViewModel{Amount = src.Amount, Currency = src.Currency}); })
                .ForMember(dest => dest.Name, opt => { opt.MapFrom(src => src.Name); })
                .ForMember(dest => dest.DisplayName, opt => { opt.MapFrom(src => src.DisplayName); });
        }
    }
}
