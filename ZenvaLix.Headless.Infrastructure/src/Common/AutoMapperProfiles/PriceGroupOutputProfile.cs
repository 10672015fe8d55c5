/*
 * Registers an AutoMapper profile that turns a price group DTO into its output form, renaming the
 * source Guid to the output Id.
 */
using AutoMapper;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Infrastructure.Common.AutoMapperProfiles
{
    public class PriceGroupOutputProfile : Profile
    {
        public PriceGroupOutputProfile()
        {             
            CreateMap<PriceGroupDto, PriceGroupOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name));
        }
    }
}
