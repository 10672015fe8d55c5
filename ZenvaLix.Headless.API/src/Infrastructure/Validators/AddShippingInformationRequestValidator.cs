/*
 * Validates shipping information: the shipping method id and the price group id must be present
 * and pass IsValidId, and the shipping address must be present and meet the shared address rules.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class AddShippingInformationRequestValidator : AbstractValidator<AddShippingInformationRequest>
    {
        public AddShippingInformationRequestValidator()
        {
            RuleFor(req => req.ShippingMethodId).NotEmpty().IsValidId();

            RuleFor(req => req.PriceGroupId).NotEmpty().IsValidId();

            // NotNull is needed because the child address validator does not run on a null
            // address, so a missing address would otherwise pass.
            RuleFor(req => req.ShippingAddress).NotNull().SetValidator(new AddressRequestValidator());
        }
    }
}
