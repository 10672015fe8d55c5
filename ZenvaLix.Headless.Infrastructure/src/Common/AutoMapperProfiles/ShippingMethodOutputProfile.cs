/*
 * Registers an AutoMapper profile that builds shipping method output from the entity, copying only
 * its Guid, as Id, and its Name. Every other output member is left for other code to fill.
 */
using AutoMapper;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Common.AutoMapperProfiles
{
    public class ShippingMethodOutputProfile : Profile
    {
        public ShippingMethodOutputProfile()
        {
            CreateMap<ShippingMethod, ShippingMethodOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.DisplayName, opt => opt.Ignore())
                .ForMember(dest => dest.ImageUrl, opt => opt.Ignore())
                .ForMember(dest => dest.Amount, opt => opt.Ignore())
                .ForMember(dest => dest.Currency, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore());
        }
    }
}
