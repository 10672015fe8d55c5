/*
 * FluentValidation rules for catalog requests: a non-empty culture code that passes IsCultureCode,
 * MaxItems from 1 to 250, and a non-empty price group id that passes IsValidId.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class CatalogsRequestValidator : AbstractValidator<CatalogsRequest>
    {
        public CatalogsRequestValidator()
        {
            RuleFor(x => x.CultureCode)
                .NotEmpty()
                .IsCultureCode();

            // Inclusive upper bound: 0 and 251 fail, while 1 and 250 pass.
            RuleFor(x => x.MaxItems)
                .GreaterThan(0)
                .LessThanOrEqualTo(250);

            RuleFor(x => x.PriceGroupId)
                .NotEmpty()
                .IsValidId();
        }
    }
}
