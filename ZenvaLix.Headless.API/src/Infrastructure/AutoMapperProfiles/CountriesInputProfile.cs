/*
 * Copies a countries listing request into the domain CountriesInput: the store filter flag, paging
 * token and page size.
 */
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    public class CountriesInputProfile : Profile
    {
        public CountriesInputProfile()
        {
            CreateMap<CountriesRequest, CountriesInput>()
                .ForMember(dest => dest.FilterOnStore, opt => {opt.MapFrom(src => src.FilterOnStore);})
                .ForMember(dest => dest.NextPagingToken, opt => {opt.MapFrom(src => src.NextPagingToken);})
                .ForMember(dest => dest.MaxItems, opt => {opt.MapFrom(src => src.MaxItems);})
                .ForMember(dest => dest.StoreId, opt => {opt.Ignore();} );
        }
    }
}
