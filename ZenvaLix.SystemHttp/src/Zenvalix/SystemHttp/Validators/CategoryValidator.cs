/*
 * Validates a Category: it needs a non-empty Guid, an owning catalog, a name of 1 to 60
 * characters, and every description must pass the injected description validator. Name uniqueness
 * within the catalog is checked only when the configured flag is on.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using FluentValidation;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CategoryValidator : AbstractValidator<Category>
    {
        /// <summary>
        /// This flag is read when validation runs, not at construction, so it must be set before
        /// Validate is called.
        /// </summary>
        [Mandatory]
        public bool EnforceCategoryNameUniquenessWithinCatalogs { get; set; }

        private readonly AbstractValidator<CategoryDescription> _categoryDescriptionValidator;
        
        public CategoryValidator(AbstractValidator<CategoryDescription> categoryDescriptionValidator)
        {
            _categoryDescriptionValidator = categoryDescriptionValidator;

            RuleFor(c => c.Guid)
                .NotEqual(System.Guid.Empty);

            RuleFor(c => c.ProductCatalog)
                .NotNull();

            RuleFor(c => c.Name)
                .NotEmpty().WithMessage("Please provide a name for the category.")
                .MaximumLength(60).WithMessage("Category name cannot be longer than 60 characters.")
                .Must(OptionalUniqueNameValidator).WithMessage("Category with this name already exists in the Catalog.")
                .OverridePropertyName("name");

            RuleForEach(c => c.CategoryDescriptions)
                .SetValidator(_categoryDescriptionValidator);
        }

        protected virtual bool OptionalUniqueNameValidator(Category category, string name)
        {
            // With the flag on, the name clashes only with a category in the same catalog that has
            // the same name, is not deleted and has a different Guid. For example, a deleted
            // "Shoes" does not block a new "Shoes". With the flag off, every name passes.
            if (EnforceCategoryNameUniquenessWithinCatalogs)
            {
                if (category.ProductCatalog.Categories.Any(c => c.Name == name && !c.Deleted && c.Guid != category.Guid))
                {
                    return false;
                }
            }

            return true;
        }

    }
}
