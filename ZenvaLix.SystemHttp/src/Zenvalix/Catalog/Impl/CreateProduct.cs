namespace ZenvaLix.Catalog.Impl
{
    using System;
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Default;

    /// <summary>
    /// Builds a product shown on the site and orderable, with one description per language, placed
    /// last in its category; or a variant of a product family, carrying its parent's SKU, as the
    /// create dialog and the variants tab of the catalog screens do. The caller validates and
    /// saves it.
    /// </summary>
    public class CreateProduct : ICreateProduct
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public ILanguageService LanguageService { get; set; }

        [Mandatory]
        public IRepository<Product> ProductRepository { get; set; }

        [Mandatory]
        public IRepository<ProductDefinition> ProductDefinitionRepository { get; set; }

        [Mandatory]
        public IRepository<Category> CategoryRepository { get; set; }

        public Product Create(CreateProductRequest request)
        {
            var definition = ProductDefinitionRepository.SingleOrDefault(x => x.Guid == request.DefinitionGuid && !x.Deleted)
                             ?? throw new NotFoundException(string.Format("Product definition with GUID {0} not found", request.DefinitionGuid));

            var product = new Product
            {
                Name = request.Name,
                Sku = request.Sku,
                ProductDefinition = definition,
                DisplayOnSite = true,
                AllowOrdering = true
            };

            foreach (var language in LanguageService.GetAllLanguages())
            {
                product.AddProductDescription(new ProductDescription { DisplayName = request.Name, CultureCode = language.CultureCode });
            }

            // Guid.Empty places the product in no category.
            if (request.CategoryGuid != Guid.Empty)
            {
                var category = CategoryRepository.SingleOrDefault(x => x.Guid == request.CategoryGuid && !x.Deleted)
                               ?? throw new NotFoundException(string.Format("Category with GUID {0} not found", request.CategoryGuid));

                if (!SecurityService.CanCreateProduct(category.ProductCatalog))
                {
                    throw new UnauthorizedException(string.Format("Current user has no permission to create a Product {0} in the Category {1}", request.Name, category.Name));
                }

                // Last in the category: one more than its highest sort order, or 0 for the first.
                var sortOrder = category.CategoryProductRelations.Any() ? category.CategoryProductRelations.Max(x => x.SortOrder) + 1 : 0;

                product.AddCategory(category, sortOrder);
            }

            return product;
        }

        public Product CreateVariant(CreateVariantRequest request)
        {
            var product = ProductRepository.SingleOrDefault(x => x.Guid == request.ProductGuid)
                          ?? throw new NotFoundException(string.Format("Product with GUID {0} not found", request.ProductGuid));

            if (!SecurityService.CanAccessProduct(product) && product.CategoryProductRelations.Any())
            {
                throw new UnauthorizedException("Current user does not have sufficient permissions to access product: " + product.Name);
            }

            if (product.IsVariant || !product.ProductDefinition.IsProductFamily())
            {
                throw new ValidationException(string.Format("Product {0} is not a product family, so it cannot have variants", product.Name));
            }

            var variant = new Product
            {
                Name = request.Name,
                VariantSku = request.VariantSku,
                ProductDefinition = product.ProductDefinition,
                DisplayOnSite = true,
                AllowOrdering = true
            };

            product.AddVariant(variant);

            // Variants always take the parent's SKU; only the variant SKU tells them apart.
            variant.Sku = product.Sku;

            return variant;
        }
    }
}
