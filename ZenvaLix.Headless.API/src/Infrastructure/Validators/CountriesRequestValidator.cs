/*
 * Only checks that a countries request asks for between 1 and 250 items; no other property is
 * validated here.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class CountriesRequestValidator : AbstractValidator<CountriesRequest>
    {
        public CountriesRequestValidator()
        {
            RuleFor(x => x.MaxItems)
                .GreaterThan(0)
                .LessThanOrEqualTo(250);
        }
    }
}
