/*
 * Validates one culture-specific product description. It requires a non-empty GUID, a culture
 * code, and a display name of 1 to 60 characters. ProductValidator applies it to each description
 * of a product.
 */
using System;
using FluentValidation;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.SystemHttp.Validators
{
    public class ProductDescriptionValidator : AbstractValidator<ProductDescription>
    {
        public ProductDescriptionValidator()
        {
            RuleFor(description => description.Guid).NotEqual(Guid.Empty);
            RuleFor(description => description.CultureCode)
                .NotEmpty().WithMessage("Culture code for description must be specified");
            // The state is repeated because WithState binds only to the rule before it. That way
            // both an empty name and an over-long name, such as 61 characters, report the
            // description's culture code.
            RuleFor(description => description.DisplayName)
                .NotEmpty().WithMessage("Please provide a display name for the product.")
                .WithState((description, displayName) => new CustomState(description.CultureCode, "DisplayName"))
                .MaximumLength(60).WithMessage("Product display name cannot be longer than 60 characters.")
                .WithState((description, displayName) => new CustomState(description.CultureCode, "DisplayName"));
        }

        public class CustomState
        {
            public CustomState(string cultureCode, string propertyName)
            {
                this.cultureCode = cultureCode;
                this.propertyName = propertyName;
            }

            public string cultureCode { get; }

            public string propertyName { get; }
        }
    }
}
