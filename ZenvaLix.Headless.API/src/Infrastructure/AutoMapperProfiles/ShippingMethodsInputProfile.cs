/*
 * An AutoMapper profile that turns a ShippingMethodsRequest into the domain ShippingMethodsInput,
 * copying the query fields one to one.
 */
namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    using AutoMapper;
    using ZenvaLix.Headless.API.Models.V1.Request;
    using ZenvaLix.Headless.Domain;
    
    public class ShippingMethodsInputProfile : Profile
    {
        public ShippingMethodsInputProfile()
        {
            CreateMap<ShippingMethodsRequest, ShippingMethodsInput>()
                .ForMember(dest => dest.CountryId, opt => { opt.MapFrom(src => src.CountryId);})
                .ForMember(dest => dest.PriceGroupId, opt => { opt.MapFrom(src => src.PriceGroupId); })
                .ForMember(dest => dest.CultureCode, opt => { opt.MapFrom(src => src.CultureCode); })
                .ForMember(dest => dest.NextPagingToken, opt => { opt.MapFrom(src => src.NextPagingToken); })
                .ForMember(dest => dest.MaxItems, opt => { opt.MapFrom(src => src.MaxItem);})
                .ForMember(dest => dest.Domain, opt => { opt.Ignore(); })
                .ForMember(dest => dest.StoreId, opt => { opt.Ignore(); });
        }
    }
}
