/*
 * Validates one CategoryDescription: it needs a non-empty Guid, an owning category, a culture code
 * and a display name of 1 to 512 characters. Display-name failures carry a CustomState naming the
 * culture and property, so a caller can tell which language's description failed.
 */
using ZenvaLix.EntitiesV2;
using FluentValidation;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CategoryDescriptionValidator : AbstractValidator<CategoryDescription>
    {
        public CategoryDescriptionValidator()
        {
            RuleFor(description => description.Guid)
                .NotEqual(System.Guid.Empty);
            
            RuleFor(description => description.Category)
                .NotNull();

            RuleFor(description => description.CultureCode)
                .NotEmpty().WithMessage("Culture code for description must be specified");

            RuleFor(description => description.DisplayName)
                .NotEmpty().WithMessage("Please provide a display name for the category.")
                .WithState(
                    (description, displayName) => new CustomState(description.CultureCode, "DisplayName"))
                .MaximumLength(512).WithMessage("Category display name cannot be longer than 512 characters.")
                .WithState(
                    (description, displayName) => new CustomState(description.CultureCode, "DisplayName"));
        }

        /// <summary>
        /// Holds the culture code and property name that are attached to a failure.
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
