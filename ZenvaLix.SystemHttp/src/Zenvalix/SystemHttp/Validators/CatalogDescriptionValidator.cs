/*
 * Validates a localized catalog description with FluentValidation. It requires a non-empty Guid, a
 * catalog reference, a culture code and a display name of at most 512 characters. Display-name
 * failures carry a CustomState holding the description's culture code and the property name, so a
 * caller can map the error back to that one description.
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
            // An empty Guid counts as a missing identifier.
            RuleFor(description => description.Guid).NotEqual(Guid.Empty);
            RuleFor(description => description.ProductCatalog).NotNull();
            // NotEmpty also rejects null and whitespace-only culture codes.
            RuleFor(description => description.CultureCode)
              .NotEmpty().WithMessage("Culture code for description must be specified.");
            // Each WithState applies to the check just before it. An empty name and a name of,
            // say, 513 characters therefore both report the culture code.
            RuleFor(description => description.DisplayName)
              .NotEmpty().WithMessage("Please provide a display name for the catalog.")
              .WithState(((description, displayName) => new CustomState(description.CultureCode, nameof(ProductCatalogDescription.DisplayName))))
              .MaximumLength(512).WithMessage("Catalog display name cannot be longer than 512 characters.")
              .WithState(((description, displayName) => new CustomState(description.CultureCode, nameof(ProductCatalogDescription.DisplayName))));
        }

        /// <summary>
        /// Carries the culture code with a failure so the error can be tied to one localized
        /// description.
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
