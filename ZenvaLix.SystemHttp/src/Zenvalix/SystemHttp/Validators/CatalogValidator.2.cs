/*
 * Validates a product catalog. It requires a non-empty GUID, a catalog group, and a name of 1 to
 * 60 characters. It then applies the description validator passed into the constructor to every
 * entry of ProductCatalogDescriptions.
 */
using System;
using FluentValidation;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CatalogValidator : AbstractValidator<ProductCatalog>
    {
        private readonly AbstractValidator<ProductCatalogDescription> _productCatalogDescriptionValidator;

        public CatalogValidator(AbstractValidator<ProductCatalogDescription> productCatalogDescriptionValidator)
        {
            _productCatalogDescriptionValidator = productCatalogDescriptionValidator;

            RuleFor(c => c.Guid).NotEqual(Guid.Empty);
            RuleFor(c => c.ProductCatalogGroup).NotNull();
            RuleFor(c => c.Name)
                .NotEmpty().WithMessage("Please provide a name for the catalog.")
                .MaximumLength(60).WithMessage("Catalog name cannot be longer than 60 characters.");
            // Each description is validated on its own, and its errors are reported under an
            // indexed path such as ProductCatalogDescriptions[0].DisplayName.
            RuleForEach(c => c.ProductCatalogDescriptions).SetValidator(_productCatalogDescriptionValidator);
        }
    }
}
