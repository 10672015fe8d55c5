/*
 * Validates a product. It requires a non-empty GUID, a name, and a SKU of 1 to 30 characters that
 * no other product family already uses. It then validates each product description with the
 * injected validator. The SKU check queries ProductRepository while validation runs, so that
 * property must be set before Validate is called.
 */
using System;
using System.Linq;
using FluentValidation;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.SystemHttp.Validators
{
    public class ProductValidator : AbstractValidator<Product>
    {
        [Mandatory]
        public IRepository<Product> ProductRepository { get; set; }

        private readonly AbstractValidator<ProductDescription> _productDescriptionValidator;

        public ProductValidator(AbstractValidator<ProductDescription> productDescriptionValidator)
        {
            _productDescriptionValidator = productDescriptionValidator;

            RuleFor(p => p.Guid).NotEqual(Guid.Empty);
            RuleFor(p => p.Sku).NotEmpty().WithMessage("Please provide a SKU for the product.")
                .MaximumLength(30).WithMessage("Product SKU cannot be longer than 30 characters.")
                .Must(UniqueSkuOfAProductFamily).WithMessage("Product family with this SKU already exists.");
            RuleFor(p => p.Name).NotEmpty().WithMessage("Please provide a name for the product.");
            RuleForEach(p => p.ProductDescriptions).SetValidator(_productDescriptionValidator);
        }

        /// <summary>
        /// Passes the repository a predicate and fails if anything matches. A match means the same
        /// SKU, a null VariantSku (a family-level product rather than a variant), and a different
        /// GUID. For example, an existing product with SKU "A1" and no variant SKU makes a new
        /// product with SKU "A1" fail. Variants sharing "A1" do not count, nor does the product
        /// being saved again.
        /// </summary>
        private bool UniqueSkuOfAProductFamily(Product product, string sku)
        {
            return !ProductRepository.Select(p =>
                p.Sku == sku &&
                p.VariantSku == null &&
                p.Guid != product.Guid)
                .Any();
        }
    }
}
