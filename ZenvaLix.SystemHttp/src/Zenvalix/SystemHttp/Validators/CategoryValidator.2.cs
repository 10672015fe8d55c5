/*
 * Validates a category. It checks for a non-empty GUID, an owning catalog, and a name of 1 to 60
 * characters. When EnforceCategoryNameUniquenessWithinCatalogs is set, it also requires that the
 * name not already be used in the catalog. The injected description validator checks each category
 * description.
 */
using System;
using System.Linq;
using FluentValidation;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.SystemHttp.Validators
{
    public class CategoryValidator : AbstractValidator<Category>
    {
        /// <summary>
        /// Read inside OptionalUniqueNameValidator on every validation, not in the constructor, so
        /// a value assigned after construction still takes effect.
        /// </summary>
        [Mandatory]
        public bool EnforceCategoryNameUniquenessWithinCatalogs { get; set; }

        private readonly AbstractValidator<CategoryDescription> _categoryDescriptionValidator;

        public CategoryValidator(AbstractValidator<CategoryDescription> categoryDescriptionValidator)
        {
            _categoryDescriptionValidator = categoryDescriptionValidator;

            RuleFor(c => c.Guid).NotEqual(Guid.Empty);
            RuleFor(c => c.ProductCatalog).NotNull();
            // OverridePropertyName makes every failure in this chain, the uniqueness check
            // included, report under the key "name" rather than "Name".
            RuleFor(c => c.Name)
                .NotEmpty().WithMessage("Please provide a name for the category.")
                .MaximumLength(60).WithMessage("Category name cannot be longer than 60 characters.")
                .Must(OptionalUniqueNameValidator).WithMessage(
                    "Category with this name already exists in the Catalog.")
                .OverridePropertyName("name");
            RuleForEach(c => c.CategoryDescriptions).SetValidator(_categoryDescriptionValidator);
        }

        /// <summary>
        /// Returns true whenever the flag is off. When it is on, the check fails if any category in
        /// the same catalog has the exact same name, is not deleted, and has a different GUID.
        /// Matching by GUID lets a category pass when it is saved again under its own name. The
        /// comparison is ordinal and case-sensitive, so "Shoes" next to "shoes" passes.
        /// </summary>
        protected virtual bool OptionalUniqueNameValidator(Category category, string name)
        {
            if (EnforceCategoryNameUniquenessWithinCatalogs &&
                category.ProductCatalog.Categories.Any(
                    c => c.Name == name && c.Deleted == false && c.Guid != category.Guid))
                return false;

            return true;
        }
    }
}
