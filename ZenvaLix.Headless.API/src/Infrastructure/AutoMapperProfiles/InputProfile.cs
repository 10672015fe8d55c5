/*
 * Registers AutoMapper maps from four request models to their domain inputs. Members with matching
 * names are copied by convention, and each Ignore keeps a destination member out of mapping, so it
 * stays at its default until the caller sets it after Map; removing an Ignore for a member with no
 * source match would fail configuration validation.
 */
using System.Globalization;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.API.Infrastructure.AutoMapperProfiles
{
    /// <summary>
    /// Request bodies and queries as domain input. The store, basket, domain and the ids parsed by
    /// the controllers are set by the callers after mapping.
    /// </summary>
    public class InputProfile : Profile
    {
        public InputProfile()
        {
            CreateMap<AddressRequest, AddAddressInput>()
                .ForMember(dest => dest.BasketId, opt => opt.Ignore())
                .ForMember(dest => dest.StoreId, opt => opt.Ignore())
                .ForMember(dest => dest.LegacyStoreId, opt => opt.Ignore())
                .ForMember(dest => dest.CultureInfo, opt => opt.Ignore());

            CreateMap<PriceGroupsRequest, PriceGroupsInput>()
                .ForMember(dest => dest.StoreId, opt => opt.Ignore())
                .ForMember(dest => dest.LegacyStoreId, opt => opt.Ignore());

            // PriceGroupId and CountryId are ignored, so mapping leaves them unset whatever the
            // request holds.
            CreateMap<PaymentMethodsRequest, PaymentMethodsInput>()
                .ForMember(dest => dest.StoreId, opt => opt.Ignore())
                .ForMember(dest => dest.PriceGroupId, opt => opt.Ignore())
                .ForMember(dest => dest.CountryId, opt => opt.Ignore())
                .ForMember(dest => dest.Domain, opt => opt.Ignore());

            // new CultureInfo(src.CultureCode) runs during mapping, so a null code throws
            // ArgumentNullException and an unknown culture name throws CultureNotFoundException;
            // "da-DK", for example, gives the Danish culture.
            CreateMap<CreatePaymentRequest, CreatePaymentInput>()
                .ForMember(dest => dest.CultureInfo, opt => opt.MapFrom(src => new CultureInfo(src.CultureCode)))
                .ForMember(dest => dest.Domain, opt => opt.Ignore())
                .ForMember(dest => dest.StoreId, opt => opt.Ignore())
                .ForMember(dest => dest.LegacyStoreId, opt => opt.Ignore());
        }
    }
}
