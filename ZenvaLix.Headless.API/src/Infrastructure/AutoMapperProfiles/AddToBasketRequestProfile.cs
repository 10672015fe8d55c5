/*
 * Defines how an incoming add-to-basket request becomes the domain AddToBasketInput, copying each
 * field across by name except ProductCatalogId, which feeds CatalogGuid.
 */
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    public class AddToBasketRequestProfile : Profile
    {
        public AddToBasketRequestProfile()
        {
            CreateMap<AddToBasketRequest, AddToBasketInput>()
                .ForMember(dest => dest.Quantity, opt => { opt.MapFrom(src => src.Quantity); })
                .ForMember(dest => dest.Sku, opt => { opt.MapFrom(src => src.Sku); })
                .ForMember(dest => dest.VariantSku, opt => { opt.MapFrom(src => src.VariantSku); })
                .ForMember(dest => dest.CultureCode, opt => { opt.MapFrom(src => src.CultureCode); })
                .ForMember(dest => dest.PriceGroupId, opt => { opt.MapFrom(src => src.PriceGroupId); })
                .ForMember(dest => dest.CatalogGuid, opt => { opt.MapFrom(src => src.ProductCatalogId); })
                .ForMember(dest => dest.Price, opt => { opt.MapFrom(src => src.Price); })
                .ForMember(dest => dest.BasketId, opt => { opt.Ignore(); })
                .ForMember(dest => dest.Properties, opt => { opt.Ignore(); })
                .ForMember(dest => dest.AddToExistingOrderLine, opt => { opt.MapFrom(src => src.AddToExistingOrderLine); });
        }
    }
}
