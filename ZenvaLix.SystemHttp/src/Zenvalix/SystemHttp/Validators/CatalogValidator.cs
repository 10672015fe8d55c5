/*
 * Validates a ProductCatalog: it needs a non-empty Guid, a store group, a name of 1 to 60
 * characters that no other catalog uses, and every description must pass the injected description
 * validator. The repository property is read only when the name rule runs, so it has to be set
 * before Validate is called.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using FluentValidation;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CatalogValidator : AbstractValidator<ProductCatalog>
    {
        [Mandatory]
        public IRepository<ProductCatalog> ProductCatalogRepository { get; set; }

        private readonly AbstractValidator<ProductCatalogDescription> _productCatalogDescriptionValidator;

        public CatalogValidator(AbstractValidator<ProductCatalogDescription> productCatalogDescriptionValidator)
        {
            _productCatalogDescriptionValidator = productCatalogDescriptionValidator;

            RuleFor(c => c.Guid)
                .NotEqual(System.Guid.Empty);

            RuleFor(c => c.ProductCatalogGroup)
                .NotNull();

            RuleFor(c => c.Name)
                .NotEmpty().WithMessage("Please provide a name for the catalog.")
                .MaximumLength(60).WithMessage("Catalog name cannot be longer than 60 characters.")
                .Must(UniqueCatalogNameValidator).WithMessage("Catalog with this name already exists.")
                .OverridePropertyName("name");

            RuleForEach(c => c.ProductCatalogDescriptions)
                .SetValidator(_productCatalogDescriptionValidator);
        }

        /// <summary>
        /// The name counts as unique when the repository returns no catalog with the same name and
        /// a different Guid, so saving a catalog again under its own name passes.
        /// </summary>
        protected virtual bool UniqueCatalogNameValidator(ProductCatalog catalog, string name)
        {
            return !ProductCatalogRepository.Select(pc => pc.Name == name && pc.Guid != catalog.Guid).Any();
        }
    }
}
