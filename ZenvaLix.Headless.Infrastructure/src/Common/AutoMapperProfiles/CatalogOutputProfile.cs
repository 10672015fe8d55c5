/*
 * Registers the AutoMapper maps from catalog and entity-property DTOs to their outputs. Fields
 * other than Id are copied by matching name, so Value, Version and CultureCode pass through
 * unchanged.
 */
using AutoMapper;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Infrastructure.Common.AutoMapperProfiles
{
    public class CatalogOutputProfile : Profile
    {
        public CatalogOutputProfile()
        {
            // The catalog's Guid and the property's entity id become their Id.
            CreateMap<CatalogDto, CatalogOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid));

            CreateMap<EntityPropertyDto, EntityPropertyOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.EntityId));
        }
    }
}
