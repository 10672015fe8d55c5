using FluentValidation;
using Zenvalix.Headless.API.Models.V1.Request;
using Zenvalix.Headless.FluentValidation.Extensions;

namespace Zenvalix.Headless.API.Infrastructure.Validators
{
    public class AddShippingInformationRequestValidator : AbstractValidator<AddShippingInformationRequest>
    {
        public AddShippingInformationRequestValidator()
        {
            RuleFor(req => req.ShippingMethodId).NotEmpty().IsValidId();

            RuleFor(req => req.PriceGroupId).NotEmpty().IsValidId();

            // NotNull comes first so a missing address yields a clear error instead of skipping
            // the nested address rules.
            RuleFor(req => req.ShippingAddress).NotNull().SetValidator(new AddressRequestValidator());
        }
    }
}
