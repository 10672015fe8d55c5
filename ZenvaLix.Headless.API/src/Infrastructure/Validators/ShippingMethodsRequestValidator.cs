/*
 * Rules for listing shipping methods. The country and price group ids must be non-empty and pass
 * IsValidId. The culture code must be non-empty and pass IsCultureCode.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class ShippingMethodsRequestValidator : AbstractValidator<ShippingMethodsRequest>
    {
        public ShippingMethodsRequestValidator()
        {
            RuleFor(x => x.CountryId)
                .NotEmpty()
                .IsValidId();

            RuleFor(x => x.PriceGroupId)
                .NotEmpty()
                .IsValidId();

            RuleFor(x => x.CultureCode)
                .NotEmpty()
                .IsCultureCode();

            // The property here is MaxItem, held to the same inclusive 1 to 250 range as the other
            // list requests.
            RuleFor(x => x.MaxItem)
                .GreaterThan(0)
                .LessThanOrEqualTo(250);
        }
    }
}
