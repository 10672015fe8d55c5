/*
 * Shapes catalog listing results into the API view models, from the whole page down to each
 * catalog's entity properties. Mapping a CatalogsOutput relies on the two nested maps below: its
 * Catalogs collection is converted with the CatalogOutput map, and each catalog's EntityProperties
 * with the EntityPropertyOutput map.
 */
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    public class CatalogsViewModelProfile:Profile
    {
        public CatalogsViewModelProfile()
        {
            CreateMap<CatalogsOutput, CatalogsViewModel>()
                .ForMember(dest => dest.PagingToken,
                    opt => { opt.MapFrom(src => src.NextPagingToken); })
                .ForMember(dest => dest.Catalogs,
                    opt => { opt.MapFrom(src => src.Catalogs); });

            CreateMap<CatalogOutput, CatalogViewModel>()
                .ForMember(dest => dest.Id, opt => { opt.MapFrom(src => src.Id); })
                .ForMember(dest => dest.EntityProperties,
                    opt => { opt.MapFrom(src => src.EntityProperties); })
                .ForMember(dest => dest.Name, opt => { opt.MapFrom(src => src.Name); });


            CreateMap<EntityPropertyOutput, EntityPropertyViewModel>()
                .ForMember(dest => dest.Id, opt => { opt.MapFrom(src => src.Id); })
                .ForMember(dest => dest.Value, opt => {opt.MapFrom(src => src.Value);})
                .ForMember(dest => dest.Version, opt => {opt.MapFrom(src => src.Version);})
                .ForMember(dest => dest.CultureCode, opt => {opt.MapFrom(src => src.CultureCode);});
        }
    }
}
