/*
 * Validates one culture-specific description of a category. It requires a non-empty GUID, an
 * owning category, a culture code, and a display name that is neither empty nor longer than 60
 * characters. CategoryValidator applies it to each description.
 */
using System;
using FluentValidation;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CategoryDescriptionValidator : AbstractValidator<CategoryDescription>
    {
        public CategoryDescriptionValidator()
        {
            RuleFor(description => description.Guid).NotEqual(Guid.Empty);
            RuleFor(description => description.Category).NotNull();
            RuleFor(description => description.CultureCode)
                .NotEmpty().WithMessage("Culture code for description must be specified");
            // Each WithState call configures only the check right before it, so both failure cases
            // tag their error with the description's culture code and the property name
            // "DisplayName".
            RuleFor(description => description.DisplayName)
                .NotEmpty().WithMessage("Please provide a display name for the category.")
                .WithState((description, displayName) => new CustomState(description.CultureCode, "DisplayName"))
                .MaximumLength(60).WithMessage("Category display name cannot be longer than 60 characters.")
                .WithState((description, displayName) => new CustomState(description.CultureCode, "DisplayName"));
        }

        /// <summary>
        /// Passed as the custom state of display-name failures, so the error identifies the failing
        /// culture.
        /// </summary>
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
