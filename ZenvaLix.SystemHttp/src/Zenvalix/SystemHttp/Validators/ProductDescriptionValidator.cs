/*
 * Validates one ProductDescription: it needs a non-empty Guid, a culture code and a display name
 * of 1 to 512 characters. Display-name failures carry a CustomState with the description's culture
 * code.
 */
using ZenvaLix.EntitiesV2;
using FluentValidation;

namespace ZenvaLix.SystemHttp.Validators
{
    public class ProductDescriptionValidator : AbstractValidator<ProductDescription>
    {
        public ProductDescriptionValidator()
        {
            RuleFor(description => description.Guid)
                .NotEqual(System.Guid.Empty);

            RuleFor(description => description.CultureCode)
                .NotEmpty().WithMessage("Culture code for description must be specified");

            RuleFor(description => description.DisplayName)
                .NotEmpty().WithMessage("Please provide a display name for the product.")
                .WithState(
                    (description, displayName) => new CustomState(description.CultureCode, "DisplayName"))
                .MaximumLength(512).WithMessage("Product display name cannot be longer than 512 characters.")
                .WithState(
                    (description, displayName) => new CustomState(description.CultureCode, "DisplayName"));
        }

        /// <summary>
        /// Holds the culture code and property name that are handed back with a display-name
        /// failure.
        /// </summary>
        public class CustomState
        {
            public string cultureCode { get; }
            public string propertyName { get; }

            public CustomState(string cultureCode, string propertyName)
            {
                this.cultureCode = cultureCode;
                this.propertyName = propertyName;
            }

        }
    }
}
