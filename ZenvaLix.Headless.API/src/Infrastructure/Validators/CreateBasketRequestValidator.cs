/*
 * Rules for creating a basket. Currency must be set and CultureCode must pass IsCultureCode. When
 * custom properties exist, each one must have both a key and a value that are not blank.
 */
using FluentValidation;
using FluentValidation.Validators;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class CreateBasketRequestValidator : AbstractValidator<CreateBasketRequest>
    {
        public CreateBasketRequestValidator()
        {
            RuleFor(x => x.Currency)
                .NotEmpty();

            // No NotEmpty here, so whether a missing culture code passes depends on IsCultureCode
            // alone.
            RuleFor(x => x.CultureCode)
                .IsCultureCode();

            // A null list makes Count > 0 false, because null?.Count is null, so no per-item rule
            // runs; an empty list is skipped too.
            When(x => x.CustomProperties?.Count > 0, () =>
            {
                RuleForEach(x => x.CustomProperties)
                    .Custom(ValidateCustomProperty);
            });
        }

        private static void ValidateCustomProperty(CustomPropertyRequest property, CustomContext ctx)
        {
            // One failure is added per property whose key or value is null or whitespace, e.g. a
            // value of " ".
            if (property.Key.IsNullOrWhiteSpace() || property.Value.IsNullOrWhiteSpace())
            {
                ctx.AddFailure("Custom property cannot be empty values");
            }
        }
    }
}
