/*
 * Validates a Product: its name may be up to 512 characters, its Guid must be non-empty, and its
 * SKU may be up to 400 characters. It also checks the SKU and variant SKU for uniqueness against
 * the repository, and every description must pass the injected description validator. The
 * uniqueness message names the kind of product, taken from its variant flag and its definition.
 */
using ZenvaLix.EntitiesV2;
using FluentValidation;
using ZenvaLix.Infrastructure.Components.Windsor;
using System.Linq;

namespace ZenvaLix.SystemHttp.Validators
{
    public class ProductValidator : AbstractValidator<Product>
    {
        private readonly AbstractValidator<ProductDescription> _productDescriptionValidator;
        const string PRODUCT = "product";
        const string PRODUCT_FAMILY = "product family";
        const string VARIANT = "variant";
        [Mandatory]
        public IRepository<Product> ProductRepository { get; set; }

        public ProductValidator(AbstractValidator<ProductDescription> productDescriptionValidator)
        {
            _productDescriptionValidator = productDescriptionValidator;

            RuleFor(p => p.Name)
                .NotEmpty().WithMessage("Please provide a Name for the product.")
                .MaximumLength(512)
                .WithMessage("Product Name cannot be longer than 512 characters.");
            RuleFor(p => p.Guid)
                .NotEqual(System.Guid.Empty);
            RuleFor(p => p.Sku)
                .NotEmpty().WithMessage("Please provide a SKU for the product.")
                .MaximumLength(400).WithMessage("Product SKU cannot be longer than 400 characters.");
            // The rule targets an anonymous object so the predicate sees the product and both SKUs
            // together; a failure is reported under Sku.
            RuleFor(p => new { p, p.Sku, p.VariantSku })
                .Must(p => UniqueSkuAndVariantSku(p.p, p.Sku, p.VariantSku))
                .WithMessage((product, sku) => GetUniqueSkuMessage(product, sku))
                .OverridePropertyName(property => property.Sku);


            RuleForEach(c => c.ProductDescriptions)
                .SetValidator(_productDescriptionValidator);
        }

        protected virtual string GetUniqueSkuMessage(Product product, object sku)
        {
            return string.Format("A {0} with the given SKU and variant SKU combination already exists.", GetProductType(product));
        }

        protected virtual string GetProductType(Product product)
        {
            // The variant flag is tested first, so a variant whose definition is a family still
            // reports "variant". For example, a non-variant family product gives "A product family
            // with the given SKU...".
            if (product.IsVariant)
            {
                return VARIANT;
            }
            if (product.ProductDefinition.IsProductFamily())
            {
                return PRODUCT_FAMILY;
            }
            return PRODUCT;
        }

        protected virtual bool UniqueSkuAndVariantSku(Product product, string sku, string variantSku)
        {
            // When a variant SKU is set, the check passes without a query. Otherwise it fails if
            // the repository holds another product, with a different Guid, that has the same SKU
            // and a null variant SKU.
            if (variantSku != null)
            {
                return true;
            }
            return !ProductRepository.Select(p => p.Sku == sku && p.VariantSku == variantSku && p.Guid != product.Guid).Any();
            
        }
    }
}
