/*
 * Validates an add-to-basket request. The SKU, culture code, price group id and catalog id must be
 * present, the culture code must pass IsCultureCode, and quantity must not be zero. The variant
 * SKU and custom properties are optional and are only checked when supplied.
 */
using FluentValidation;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.FluentValidation.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Validators
{
    public class AddToBasketRequestValidator : AbstractValidator<AddToBasketRequest>
    {
        public AddToBasketRequestValidator()
        {
            RuleFor(x => x.Sku).NotEmpty().WithMessage("SKU cannot be null or empty.");

            RuleFor(x => x.CultureCode).NotEmpty().WithMessage("CultureCode cannot be null or empty.")
                .IsCultureCode().WithMessage("CultureCode is invalid.");

            RuleFor(x => x.Quantity).NotEqual(0).WithMessage("Quantity should be greater than zero.");

            RuleFor(x => x.PriceGroupId).NotEmpty().IsValidId();
            RuleFor(x => x.ProductCatalogId).NotEmpty().IsValidId();

            // A null VariantSku passes, but an empty string that is supplied fails.
            When(x => x.VariantSku != null, () => { RuleFor(x => x.VariantSku).NotEmpty(); });

            When(x => x.CustomProperties != null && x.CustomProperties.Count > 0, () =>
            {
                RuleForEach(x => x.CustomProperties).Custom(ValidateCustomProperty);
            });
        }

        /// <summary>
        /// Runs once per custom property and adds a failure when its key or value is blank; for
        /// example, key "color" with value " " fails.
        /// </summary>
        private static void ValidateCustomProperty(CustomPropertyRequest property,
            global::FluentValidation.Validators.CustomContext ctx)
        {
            if (property.Key.IsNullOrWhiteSpace() || property.Value.IsNullOrWhiteSpace())
                ctx.AddFailure("Custom property cannot be empty values");
        }
    }
}
