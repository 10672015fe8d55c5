/*
 * Validates one culture-specific description of a product catalog. It requires a non-empty GUID,
 * an owning catalog, a culture code, and a display name of 1 to 60 characters. CatalogValidator
 * runs it on each entry of a catalog's description list.
 */
using System;
using FluentValidation;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CatalogDescriptionValidator : AbstractValidator<ProductCatalogDescription>
    {
        public CatalogDescriptionValidator()
        {
            RuleFor(description => description.Guid).NotEqual(Guid.Empty);
            RuleFor(description => description.ProductCatalog).NotNull();
            RuleFor(description => description.CultureCode)
                .NotEmpty().WithMessage("Culture code for description must be specified.");
            // WithState applies only to the rule right before it, so both the NotEmpty and the
            // MaximumLength checks attach their own CustomState. For example, a 61-character name
            // in culture "en-US" fails MaximumLength, and its error carries cultureCode "en-US"
            // and propertyName "DisplayName".
            RuleFor(description => description.DisplayName)
                .NotEmpty().WithMessage("Please provide a display name for the catalog.")
                .WithState(
                    (description, displayName) => new CustomState(description.CultureCode, "DisplayName"))
                .MaximumLength(60).WithMessage("Catalog display name cannot be longer than 60 characters.")
                .WithState(
                    (description, displayName) => new CustomState(description.CultureCode, "DisplayName"));
        }

        /// <summary>
        /// Attached to display-name errors so a caller can tell which culture's description failed.
        /// If the culture code is empty, the error carries that empty value as well.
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
