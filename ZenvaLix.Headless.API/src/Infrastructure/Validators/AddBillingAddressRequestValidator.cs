/*
 * Validates a billing-address request by running the shared address rules from
 * AddressRequestValidator against the whole request object.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class AddBillingAddressRequestValidator : AbstractValidator<AddBillingAddressRequest>
    {
        public AddBillingAddressRequestValidator()
        {
            RuleFor(req => req).SetValidator(new AddressRequestValidator());
        }
    }
}
