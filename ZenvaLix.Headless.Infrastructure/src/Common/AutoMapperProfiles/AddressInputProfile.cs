using AutoMapper;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Pipelines.AddAddress;

namespace ZenvaLix.Headless.Infrastructure.Common.AutoMapperProfiles
{
    /// <summary>
    /// An address on its way to the add-address pipeline. The address name, the basket, the
    /// existing address and the country's id are set by the callers after mapping.
    /// </summary>
    public class AddressInputProfile : Profile
    {
        public AddressInputProfile()
        {
            CreateMap<AddAddressInput, AddPipelineAddressInput>()
                .ForMember(dest => dest.AddressName, opt => opt.Ignore());

            CreateMap<AddPipelineAddressInput, AddAddressRequest>()
                .ForMember(dest => dest.EmailAddress, opt => opt.MapFrom(src => src.Email))
                .ForMember(dest => dest.MobilePhoneNumber, opt => opt.MapFrom(src => src.MobileNumber))
                .ForMember(dest => dest.Company, opt => opt.MapFrom(src => src.CompanyName))
                .ForMember(dest => dest.PurchaseOrder, opt => opt.Ignore())
                .ForMember(dest => dest.ExistingOrderAddress, opt => opt.Ignore())
                .ForMember(dest => dest.CountryId, opt => opt.Ignore())
                .ForMember(dest => dest.Properties, opt => opt.Ignore());
        }
    }
}
