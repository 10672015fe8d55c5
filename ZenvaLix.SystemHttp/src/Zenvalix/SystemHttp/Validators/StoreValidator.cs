/*
 * Validates a ProductCatalogGroup as a store: it needs a non-empty Guid and a name of 1 to 128
 * characters that no other store uses, and the name failure is reported under "name". The
 * repository property must be set before validation runs.
 */
using System.Linq;
using FluentValidation;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.SystemHttp.Validators
{
    public class StoreValidator : AbstractValidator<ProductCatalogGroup>
    {
        [Mandatory]
        public IRepository<ProductCatalogGroup> StoreRepository { get; set; }

        public StoreValidator()
        {
            RuleFor(c => c.Guid)
                .NotEqual(System.Guid.Empty);

            RuleFor(c => c.Name)
                .NotEmpty().WithMessage("Please provide a name for the store.")
                .MaximumLength(128).WithMessage("Store name cannot be longer than 128 characters.")
                .Must(UniqueCatalogNameValidator).WithMessage("Catalog with this name already exists.")
                .OverridePropertyName("name");

        }

        protected virtual bool UniqueCatalogNameValidator(ProductCatalogGroup store, string name)
        {
            // Another store with the same name but a different Guid makes this check fail. The
            // store's own record is excluded, so keeping its current name passes.
            return !StoreRepository.Select(pcg => pcg.Name == name && pcg.Guid != store.Guid).Any();
        }
    }
}
