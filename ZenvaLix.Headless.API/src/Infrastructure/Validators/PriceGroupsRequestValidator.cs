/*
 * Rules for listing price groups: a non-empty, well-formed culture code and MaxItems between 1 and
 * 250 inclusive.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class PriceGroupsRequestValidator : AbstractValidator<PriceGroupsRequest>
    {
        public PriceGroupsRequestValidator()
        {
            RuleFor(x => x.CultureCode)
                .NotEmpty()
                .IsCultureCode();

            RuleFor(x => x.MaxItems)
                .GreaterThan(0)
                .LessThanOrEqualTo(250);
        }
    }
}
