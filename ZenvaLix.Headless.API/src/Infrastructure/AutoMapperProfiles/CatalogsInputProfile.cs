/*
 * Turns a catalog listing request into the domain CatalogsInput, copying culture, paging token and
 * page size, and converting PriceGroupId from a string to a Guid.
 */
using System;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    public class CatalogsInputProfile : Profile
    {
        public CatalogsInputProfile()
        {
            CreateMap<CatalogsRequest, CatalogsInput>()
                .ForMember(dest => dest.CultureCode,
                    opt => { opt.MapFrom(src => src.CultureCode); })
                .ForMember(dest => dest.NextPagingToken,
                    opt => { opt.MapFrom(src => src.NextPagingToken); })
                .ForMember(dest => dest.PriceGroupId, opt => { opt.MapFrom(src => new Guid(src.PriceGroupId)); })
                .ForMember(dest => dest.MaxItems, opt => { opt.MapFrom(src => src.MaxItems); })
                .ForMember(dest => dest.LegacyStoreId, opt => { opt.Ignore(); })
                .ForMember(dest => dest.StoreId, opt => { opt.Ignore(); });
        }
    }
}
