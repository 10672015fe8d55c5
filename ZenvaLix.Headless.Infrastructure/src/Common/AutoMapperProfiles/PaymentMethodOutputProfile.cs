/*
 * Maps stored payment method entities, their fees and their properties onto API output types
 * through AutoMapper. The payment method map passes its PaymentMethodFees collection to the fee
 * map below to fill Fees.
 */
using AutoMapper;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Common.AutoMapperProfiles
{
    /// <summary>
    /// Registered with AutoMapper like the other output profiles, so its maps apply wherever the
    /// API turns payment method entities into output.
    /// </summary>
    public class PaymentMethodOutputProfile : Profile
    {
        public PaymentMethodOutputProfile()
        {
            // Id comes from the entity's Guid. DisplayName and ImageUrl are ignored, so they keep
            // their defaults unless set after mapping.
            CreateMap<PaymentMethod, PaymentMethodOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.FeePercent, opt => opt.MapFrom(src => src.FeePercent))
                .ForMember(dest => dest.Fees, opt => opt.MapFrom(src => src.PaymentMethodFees))
                .ForMember(dest => dest.DisplayName, opt => opt.Ignore())
                .ForMember(dest => dest.ImageUrl, opt => opt.Ignore());

            // Amount is taken from the entity's Fee, and PriceGroupId is the Guid of the fee's
            // price group.
            CreateMap<PaymentMethodFee, FeeOutput>()
                .ForMember(dest => dest.Amount, opt => opt.MapFrom(src => src.Fee))
                .ForMember(dest => dest.PriceGroupId, opt => opt.MapFrom(src => src.PriceGroup.Guid));

            // Properties are mapped on their own, by Guid, culture code and value; the payment
            // method map above does not reference them.
            CreateMap<PaymentMethodProperty, PaymentMethodPropertyOutput>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.CultureCode, opt => opt.MapFrom(src => src.CultureCode))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Value));
        }
    }
}
