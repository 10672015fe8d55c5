using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Api;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Runtime;
using ZenvaLix.Xslt;
using ZenvaLix.Xslt.Resources;

namespace ZenvaLix.Catalog
{
    public class CatalogLibraryInternal
    {
        private readonly IClientContext _clientContext;
        private readonly ICatalogContext _catalogContext;
        private readonly IOrderContext _orderContext;
        private readonly IUrlService _urlService;
        private readonly IPricingService _pricingService;
        private readonly ITaxService _taxService;
        private readonly ProductReviewService _productReviewService;
        private readonly IRepository<ProductCatalog> _productCatalogRepository;
        private readonly IRepository<Category> _categoryRepository;
        private readonly IRepository<Product> _productRepository;
        private readonly IRepository<CategoryProductRelation> _categoryProductRelationRepository;

        /// <summary>
        /// Marked as mandatory for the container and set as a property, not through the
        /// constructor. The Guid-based CalculatePrice overloads depend on it being set.
        /// </summary>
        [Mandatory]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public IProductPriceCalculationService ProductPriceCalculationService { get; set; }

        public CatalogLibraryInternal(IClientContext clientContext, ICatalogContext catalogContext, IOrderContext orderContext, IUrlService urlService, IPricingService pricingService, ITaxService taxService, ProductReviewService productReviewService, IRepository<ProductCatalog> productCatalogRepository, IRepository<Category> categoryRepository, IRepository<Product> productRepository, IRepository<CategoryProductRelation> categoryProductRelationRepository)
        {
            _clientContext = clientContext;
            _catalogContext = catalogContext;
            _orderContext = orderContext;
            _urlService = urlService;
            _pricingService = pricingService;
            _taxService = taxService;
            _productReviewService = productReviewService;
            _productCatalogRepository = productCatalogRepository;
            _categoryRepository = categoryRepository;
            _productRepository = productRepository;
            _categoryProductRelationRepository = categoryProductRelationRepository;
        }

        /// <summary>
        /// Gets the catalog for the current site. If no catalog could be found an exception will be thrown.
        /// </summary>
        /// <param name="catalogId">Id of the catalog, defaults to the catalog defined on the site.</param>
        /// <returns>The catalog</returns>
        ///<exception cref="ArgumentException">An exception will be thrown if the catalog does not exist.</exception>
        public virtual ProductCatalog GetCatalog(int? catalogId = null)
        {
            _clientContext.AssertInProductCatalogGroupContext();
            ProductCatalog catalog = LoadCatalogById(catalogId);
            // A null id means the site's current catalog was used. If there is none, this throws
            // ArgumentException with an empty id in the message.
            if (catalog == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.CatalogDoesNotExist, catalogId));
            }
            return catalog;
        }

        /// <summary>
        /// Gets the catalog for the current site. If no catalog could be found an exception will be thrown.
        /// </summary>
        /// <param name="catalogName">Name of the catalog, defaults to the catalog defined on the site.</param>
        /// <returns>The catalog</returns>
        ///<exception cref="InvalidOperationException">Thrown if the site doesn't have a catalog defined and the catalogName argument is empty.</exception>
        ///<exception cref="ArgumentException">An exception will also be thrown if the catalog does not exist.</exception>
        public virtual ProductCatalog GetCatalog(string catalogName = null)
        {
            _clientContext.AssertInProductCatalogGroupContext();
            ProductCatalog catalog = LoadCatalog(catalogName);
            if (catalog == null)
            {
                // A null name means the site's current catalog was used and there is none. An
                // empty or whitespace-only name also falls back to the current catalog but ends
                // with ArgumentException instead.
                if (catalogName == null)
                {
                    throw new InvalidOperationException("Could not determine the product catalog. Please provide the name of the catalog");
                }
                throw new ArgumentException(string.Format(ErrorMessages.CatalogDoesNotExist, catalogName));
            }

            return catalog;
        }

        /// <summary>
        /// Gets a list of catalogs from the current site. Only catalogs which belongs to the current product catalog group are returned.
        /// </summary>
        /// <returns>List of catalogs</returns>
        public virtual List<ProductCatalog> GetCatalogs()
        {
            _clientContext.AssertInProductCatalogGroupContext();
            ProductCatalogGroup currentGroup = _clientContext.CurrentProductCatalogGroup;
            return _productCatalogRepository.Select().Where(x => x.ProductCatalogGroup == currentGroup && !x.Deleted).ToList();
        }

        /// <summary>
        /// Gets all root/top categories in the catalog.
        /// </summary>
        /// <param name="catalogId"></param>
        /// <returns></returns>
        public virtual ICollection<Category> GetRootCategories(int catalogId)
        {
            return Category.GetRootCategories(GetCatalog(catalogId));
        }

        /// <summary>
        /// Gets all root/top categories in the catalog.
        /// </summary>
        /// <example>
        /// If there is no catalog context, and the site the lib is used on has no catalog set, this would throw an InvalidOperationException:
        /// <code>CatalogLibrary.GetRootCategories();</code>
        /// Instead pass in the name of the catalog:
        /// <code>CatalogLibrary.GetRootCategories("Sample Catalog");</code>
        /// </example>
        /// <param name="catalogName">Name of the catalog, defaults to the catalog defined on the current site.</param>
        /// <returns>List of root categories.</returns>
        public virtual ICollection<Category> GetRootCategories(string catalogName = null)
        {
            return Category.GetRootCategories(GetCatalog(catalogName));
        }

        /// <summary>
        /// Gets a category for the current product catalog based on the categoryName parameter.
        /// If no categoryName is given or the category cannot be found, an error is thrown.
        /// </summary>
        /// <param name="categoryName">Name of the category</param>
        /// <param name="catalogName">Name of the catalog. Defaults to the catalog defined on the site. If no catalog is defined on the site an exception will we thrown.</param>
        /// <returns> the Category object </returns>
        /// <exception cref="ArgumentException">An exception will be thrown if the category does not exist in the catalog or if the catalog does not exist.</exception>
        public virtual Category GetCategory(string categoryName, string catalogName = null)
        {
            ProductCatalog catalog = GetCatalog(catalogName);
            return GetCategory(catalog, categoryName);
        }

        /// <summary>
        /// Gets the category for the given id.
        /// </summary>
        /// <param name="categoryId">Category Id.</param>
        /// <returns>The category looked up.</returns>
        public virtual Category GetCategory(int categoryId)
        {
            // Only the owning catalog is read here. A null result means no category has this id,
            // and that is reported as a missing catalog.
            ProductCatalog catalog = _categoryRepository
               .Select()
               .Where(category => category.CategoryId == categoryId)
               .Select(category => category.ProductCatalog)
               .FirstOrDefault();

            if (catalog == null)
            {
                throw new ArgumentException(String.Format(ErrorMessages.CatalogDoesNotExist, $"associated with categoryId {categoryId}"));
            }
            // The id is turned back into a string so the shared lookup tries it as an id first.
            // The catalog found above is used for the error message, and for the name fallback if
            // the id lookup finds nothing.
            return GetCategory(catalog, categoryId.ToString());
        }

        /// <summary>
        /// Get all categories within a catalog a product belongs to.  
        /// </summary>
        /// <param name="catalogName">Catalog to find categories in</param>
        /// <param name="productId">Product to find categories for.</param>
        /// <returns>IList of categories</returns>
        public virtual IList<Category> GetCategories(string catalogName, int productId)
        {
            // Matches on catalog name only, not group or Deleted flag. A product with no relation
            // in that catalog gives an empty list.
            return _categoryProductRelationRepository.Select(x => x.Category.ProductCatalog.Name == catalogName && x.Product.ProductId == productId).Select(x => x.Category).ToList();
        }

        /// <summary>
        /// Calls LoadCategory and throws an exception if null.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        protected virtual Category GetCategory(ProductCatalog catalog, string categoryName)
        {
            Category category = LoadCategory(catalog, categoryName);
            if (category == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.CategoryDoesNotExist, categoryName, catalog.Name));
            }
            return category;
        }

        /// <summary>
        /// Gets a collection of child categories based on the <see cref="Category"/>
        /// </summary>
        public virtual ICollection<Category> GetCategories(Category category)
        {
            return Category.GetForCategory(category);
        }

        /// <summary>
        /// Gets the products belonging to the supplied Category.
        /// </summary>
        /// <param name="category">the <see cref="Category" /> we want to lookup</param>
        /// <returns>An <see cref="ICollection{Product}"/> containing the products</returns>
        public virtual ICollection<Product> GetProductsInCategory(Category category)
        {
            return Product.GetForCategory(category);
        }

        /// <summary>
        /// Gets a product based on the sku. If the product cannot be found, an exception is thrown.
        /// </summary>
        /// <param name="sku">The product's sku</param>
        /// <returns>product object</returns>
        /// <exception cref="ArgumentException">An exception will be thrown if the product cannot be loaded.</exception>
        public virtual Product GetProduct(string sku)
        {
            Product product = LoadProduct(sku);
            if (product == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.ProductDoesNotExist, sku));
            }
            return product;
        }

        /// <summary>
        /// Gets a product based on the id. If the product cannot be found, an exception is thrown.
        /// </summary>
        /// <param name="productId">The product's id</param>
        /// <returns>product object</returns>
        /// <exception cref="ArgumentException">An exception will be thrown if the product cannot be loaded.</exception>
        public virtual Product GetProduct(int productId)
        {
            // SingleProductQuery is expected to return at most one row. SingleOrDefault throws if
            // it returns more than one.
            Product product = _productRepository.Select(new SingleProductQuery(productId)).SingleOrDefault();

            if (product == null)
            {
                throw new ArgumentException(string.Format("The product with id '{0}' does not exist.", productId));
            }

            return product;
        }

        /// <summary>
        /// Gets related products on the current product. If products cannot 
        /// be loaded or no products are related, an zero count collection is returned.
        /// </summary>
        /// <param name="sku">Sku of the product</param>
        /// <param name="relationTypeName">Name of the relation type</param>
        /// <returns>Dictionary of matching product relations with a list of products</returns>
        /// <exception cref="ArgumentException">An exception will be thrown if the product cannot be loaded.</exception> <see cref="GetProduct(string)"/>
        public virtual Dictionary<ProductRelationType, List<Product>> GetRelatedProducts(string sku, string relationTypeName = null)
        {
            Product product = GetProduct(sku);
            return GetRelatedProducts(relationTypeName, product);
        }

        /// <summary>
        /// Gets related products on the current product. If products cannot 
        /// be loaded or no products are related, an zero count collection is returned.
        /// </summary>
        /// <param name="productId">Id of the product</param>
        /// <param name="relationTypeName">Name of the relation type</param>
        /// <returns>Dictionary of matching product relations with a list of products</returns>
        /// <exception cref="ArgumentException">An exception will be thrown if the product cannot be loaded.</exception> <see cref="GetProduct(int)"/>
        public virtual Dictionary<ProductRelationType, List<Product>> GetRelatedProducts(int productId, string relationTypeName = null)
        {
            Product product = GetProduct(productId);
            return GetRelatedProducts(relationTypeName, product);
        }

        /// <summary>
        /// Gets related products on the current product. If products cannot 
        /// be loaded or no products are related, an zero count collection is returned.
        /// </summary>
        /// <param name="relationTypeName">Name of the relation type</param>
        /// <param name="product">The product</param>
        /// <returns>Dictionary of matching product relations with a list of products</returns>
        /// <exception cref="ArgumentException">An exception will be thrown if a relation type with the name given cannot be loaded.</exception>
        protected virtual Dictionary<ProductRelationType, List<Product>> GetRelatedProducts(string relationTypeName, Product product)
        {
            Dictionary<ProductRelationType, List<Product>> relatedProducts;
            // A null or empty relation type name returns the products for all relation types.
            if (!string.IsNullOrEmpty(relationTypeName))
            {
                // Relation type names are compared without regard to case, using ToUpper on both
                // sides. The first match wins.
                ProductRelationType relationType = ProductRelationType.All().FirstOrDefault(x => x.Name.ToUpper() == relationTypeName.ToUpper());

                if (relationType == null)
                {
                    throw new ArgumentException(string.Format(ErrorMessages.ProductRelationTypeDoesNotExist, relationTypeName));
                }

                relatedProducts = product.GetRelatedProducts(relationType);
            }
            else
            {
                relatedProducts = product.GetRelatedProducts();
            }

            return relatedProducts;
        }

        /// <summary>
        /// Gets the nice url for a product in a category and catalog. 
        /// </summary>
        /// <param name="catalogName">Name of the catalog. Defaults to the catalog defined on the site.</param>
        /// <param name="categoryName">Name of the category to get url for</param>
        /// <param name="sku">The products sku</param>
        /// <returns>nice url</returns>
        public virtual string GetNiceUrlForProduct(string catalogName, string categoryName, string sku)
        {
            // The URL builders return an empty string rather than throwing when anything cannot be
            // loaded, so templates can render without error handling.
            Product product = LoadProduct(sku);
            ProductCatalog catalog = LoadCatalog(catalogName);

            if (product == null || catalog == null)
            {
                return "";
            }

            Category category = LoadCategory(catalog, categoryName);

            if (category == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, category, product);
        }

        /// <summary>
        /// Gets a url for a product in a specific catalog and a specific category.
        /// 
        /// If the catalog or category could not be loaded, an empty string is returned.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="category"></param>
        /// <param name="productOrVariant"></param>
        /// <returns>the nice url based on the information provided. If information is lacking an empty string is returned</returns>
        public virtual string GetNiceUrl(ProductCatalog catalog, Category category, Product productOrVariant)
        {
            // A null catalog falls back to the site's current catalog. A null product or category,
            // or no current catalog, gives an empty string, not an exception.
            if (catalog == null)
            {
                catalog = LoadCatalog();
            }

            if (productOrVariant == null || catalog == null || category == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, category, productOrVariant);
        }

        /// <summary>
        /// Gets a url for product that disregards category. 
        /// 
        /// If the catalog could not be loaded, an empty string is returned.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="productOrVariant"></param>
        /// <returns></returns>
        public virtual string GetNiceUrl(ProductCatalog catalog, Product productOrVariant)
        {
            if (catalog == null)
            {
                catalog = LoadCatalog();
            }

            if (productOrVariant == null || catalog == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, productOrVariant);
        }

        /// <summary>
        /// Gets a product url for a product based on catalog and sku. 
        /// 
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="sku"></param>
        /// <returns></returns>
        public virtual string GetNiceUrlForProduct(string catalogName, string sku)
        {
            Product product = LoadProduct(sku);
            ProductCatalog catalog = LoadCatalog(catalogName);

            if (product == null || catalog == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, product);
        }

        /// <summary>
        /// Gets the nice url for a variant of a product in a catalog.
        /// 
        /// The sku paramater is the product sku that all variants belongs to - the variant sku is the sku of the actual variant. 
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="sku"></param>
        /// <param name="variantSku"></param>
        /// <returns></returns>
        public virtual string GetNiceUrlForVariant(string catalogName, string sku, string variantSku)
        {
            Product variant = LoadProduct(sku, variantSku);
            ProductCatalog catalog = LoadCatalog(catalogName);

            if (variant == null || catalog == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, variant);
        }

        /// <summary>
        /// Gets the nice url for a variant of a product in a category and a catalog.
        /// 
        /// The sku paramater is the product sku that all variants belongs to - the variant sku is the sku of the actual variant. 
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="categoryName"></param>
        /// <param name="sku"></param>
        /// <param name="variantSku"></param>
        /// <returns></returns>
        public virtual string GetNiceUrlForVariant(string catalogName, string categoryName, string sku, string variantSku)
        {
            Product variant = LoadProduct(sku, variantSku);
            ProductCatalog catalog = LoadCatalog(catalogName);

            if (variant == null || catalog == null)
            {
                return "";
            }

            Category category = LoadCategory(catalog, categoryName);

            if (category == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, category, variant);
        }

        /// <summary>
        /// Gets the nice url for a category
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public virtual string GetNiceUrlForCategory(string catalogName, string categoryName)
        {
            ProductCatalog catalog = LoadCatalog(catalogName);

            if (catalog == null)
            {
                return "";
            }

            Category category = LoadCategory(catalog, categoryName);

            if (category == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, category);
        }

        /// <summary>
        /// Obsolete, use GetNiceUrlForCategory(Category category, ProductCatalog catalog) instead.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        [Obsolete("Use GetNiceUrlForCategory(Category category, ProductCatalog catalog) instead.")]
        public virtual string GetNiceUrlForCategory(ProductCatalog catalog, Category category)
        {
            return GetNiceUrlForCategory(category, catalog);
        }

        /// <summary>
        /// Gets nice url for a category.
        /// </summary>
        /// <example>
        /// <code>CatalogLibrary.GetNiceUrlForCategory(category);</code>
        /// A catalog can also be passed in:
        /// <code>CatalogLibrary.GetNiceUrlForCategory(category, catalog);</code>
        /// </example>
        /// <param name="category"></param>
        /// <param name="catalog"></param>
        /// <returns></returns>
        public virtual string GetNiceUrlForCategory(Category category, ProductCatalog catalog = null)
        {
            // When no catalog is given, the category's own catalog comes before the site's current
            // catalog, so the URL follows where the category actually lives.
            if (catalog == null && category != null && category.ProductCatalog != null)
            {
                return _urlService.GetUrl(category.ProductCatalog, category);
            }

            if (catalog == null)
            {
                catalog = LoadCatalog();
            }

            if (catalog == null || category == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog, category);
        }

        /// <summary>
        /// Gets a nice url for a catalog
        /// </summary>
        /// <param name="catalogName"></param>
        /// <returns></returns>
        public virtual string GetNiceUrlForCatalog(string catalogName)
        {
            ProductCatalog catalog = LoadCatalog(catalogName);

            if (catalog == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog);
        }

        /// <summary>
        /// Gets the nice url for the catalog. If no catalog is given the current catalog is used;
        /// if no catalog can be found an empty string is returned.
        /// </summary>
        /// <param name="catalog"></param>
        /// <returns></returns>
        public virtual string GetNiceUrlForCatalog(ProductCatalog catalog)
        {
            if (catalog == null)
            {
                catalog = LoadCatalog();
            }

            if (catalog == null)
            {
                return "";
            }

            return _urlService.GetUrl(catalog);
        }

        /// <summary>
        /// Gets the reviews for a given product based on the sku.
        /// </summary>
        /// <param name="sku">The sku of the product you wish to get reviews for</param>
        /// <param name="includeAllProductCatalogGroups">Whether or not to fetch all product reviews or the ones in the current product catalog group</param>
        /// <returns>A collection of reviews for the product</returns>
        /// <exception cref="InvalidOperationException">An exception will be thrown if the operation is made outside of a product catalog group context.</exception>
        /// <exception cref="ArgumentException">An exception will also be thrown if the product cannot be loaded.</exception> <see cref="GetProduct(string)"/>
        public virtual ICollection<ProductReview> GetProductReviews(string sku, bool includeAllProductCatalogGroups)
        {
            // Checked before the product is loaded so that calls outside a catalog group context
            // fail with InvalidOperationException, whatever the sku is.
            _clientContext.AssertInProductCatalogGroupContext();

            Product product = LoadProduct(sku);

            if (product == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.ProductDoesNotExist, sku));
            }

            ProductCatalogGroup currentGroup = _clientContext.CurrentProductCatalogGroup;

            // Only approved reviews are returned. They come from the current catalog group unless
            // includeAllProductCatalogGroups is true.
            return product.ProductReviews.Where(x => includeAllProductCatalogGroups || x.ProductCatalogGroup == currentGroup).Where(x => x.ProductReviewStatus.ProductReviewStatusId == (int)Status.ProductReviewStatusCode.Approved).ToList();
        }

        /// <summary>
        /// Gets a review for a given product review id.
        /// </summary>
        /// <param name="productReviewId">The product review id. Name is there due to backwards compatibility</param>
        /// <returns>Returns a product review for a given product review id</returns>
        /// <exception cref="ArgumentException">An exception will be thrown if the product review cannot be loaded.</exception>
        public virtual ProductReview GetProductReview(int productReviewId)
        {
            ProductReview productReview = ProductReview.SingleOrDefault(x => x.ProductReviewId == productReviewId);

            if (productReview == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.ProductReviewDoesNotExist, productReviewId));
            }

            return productReview;            
        }

        /// <summary>
        /// Enables a customer to leave a product review/rating for a given product
        /// </summary>
        /// <param name="sku">The sku of the product to rate/review</param>
        /// <param name="rating">The rating to give the product</param>
        /// <param name="customerId">The customer associated with the review. If null then we fetch it from the client</param>
        /// <param name="reviewHeadline">The review headline for this rating</param>
        /// <param name="reviewText">The text comment associated with this rating</param>
        /// <returns>Returns the review record created</returns>
        /// <exception cref="InvalidOperationException">An exception will be thrown if the operation is made outside of a product catalog group context.</exception>
        /// <exception cref="ArgumentException">An exception will also be thrown if the product cannot be loaded.</exception> <see cref="GetProduct(string)"/>
        public virtual ProductReview AddProductRating(string sku, int? rating = null, int? customerId = null, string reviewHeadline = null, string reviewText = null)
        {
            // The review is tied to the current catalog group, so this context must exist before
            // anything is created.
            _clientContext.AssertInProductCatalogGroupContext();

            Product product = LoadProduct(sku);

            if (product == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.ProductDoesNotExist, sku));
            }

            // A given customer id that does not exist throws. A null id uses the current visitor,
            // who may be null for anonymous visitors.
            Customer customer = LoadCustomer(customerId);

            // Null headline and text are stored as empty strings. A null rating is kept as null.
            return CreateProductReview(customer, product, rating, reviewHeadline ?? string.Empty, reviewText ?? string.Empty);
        }

        /// <summary>
        /// Reports a rating of a product as abuse.
        /// </summary>
        /// <param name="productReviewId">The id of the rating to report as abuse</param>
        /// <exception cref="ArgumentException">An exception will be thrown if the product review cannot be loaded.</exception>
        public virtual void ReportProductReviewAsAbuse(int productReviewId)
        {
            ProductReview productReview = ProductReview.SingleOrDefault(x => x.ProductReviewId == productReviewId);
            if (productReview == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.ProductReviewDoesNotExist, productReviewId));
            }

            // The abuse flag only lasts because of the Save right after it.
            productReview.ReportAsAbuse();
            productReview.Save();
        }

        /// <summary>
        /// Creates a product review
        /// </summary>
        /// <param name="customer">The customer related to the review</param>
        /// <param name="product">The product the review is about</param>
        /// <param name="rating">The rating the customer has given the product</param>
        /// <param name="reviewHeadline">A text headline of the review</param>
        /// <param name="reviewText">The review text</param>
        /// <returns>The product review created</returns>
        protected virtual ProductReview CreateProductReview(Customer customer, Product product, int? rating, string reviewHeadline, string reviewText)
        {
            // The group is loaded again by id instead of using the context object directly, so the
            // review refers to the group loaded through ProductCatalogGroup.Get.
            ProductCatalogGroup group = ProductCatalogGroup.Get(_clientContext.CurrentProductCatalogGroup.ProductCatalogGroupId);
            ProductReview productReview = product.GetNewProductReview(customer, group, SiteContext.Current.CurrentCulture.ToString());

            productReview.Rating = rating;
            productReview.ReviewHeadline = reviewHeadline;
            productReview.ReviewText = reviewText;
            productReview.Ip = _clientContext.IpAddress;

            // The review is returned by the review pipeline, not built here. What gets persisted
            // or returned is decided there.
            return _productReviewService.ExecuteProductReviewPipeline(productReview);
        }

        /// <summary>
        /// Enables a customer to leave a product review comment
        /// </summary>
        /// <param name="productReviewId">The product review id he/she is making a comment to</param>
        /// <param name="helpful"></param>
        /// <param name="commentText">The actual comment he/she is adding</param>
        /// <param name="customerId">The customer associated with the review. If null then we fetch it from the client</param>
        /// <returns>Returns the review comment record created</returns>
        /// <exception cref="ArgumentException">An exception will be thrown if the product review cannot be loaded.</exception>
        public virtual ProductReviewComment AddProductReviewComment(int productReviewId, bool? helpful = null, string commentText = null, int? customerId = null)
        {
            ProductReview productReview = GetProductReview(productReviewId);

            Customer customer = LoadCustomer(customerId);

            return CreateProductReviewComment(customer, productReview, commentText ?? string.Empty, helpful);
        }

        /// <summary>
        /// Reports the given review comment as abuse.
        /// </summary>
        /// <param name="productReviewCommentId"></param>
        /// <exception cref="ArgumentException">An exception will be thrown if the product review comment cannot be loaded.</exception>
        public virtual void ReportProductReviewCommentAsAbuse(int productReviewCommentId)
        {
            ProductReviewComment productReviewComment = ProductReviewComment.SingleOrDefault(x => x.ProductReviewCommentId == productReviewCommentId);

            if (productReviewComment == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.ProductReviewCommentDoesNotExist, productReviewCommentId));
            }

            // The comment is saved straight after it is flagged.
            productReviewComment.ReportAsAbuse();
            productReviewComment.Save();
        }

        /// <summary>
        /// Creates a product review comment
        /// </summary>
        /// <param name="customer">The customer related to the comment</param>
        /// <param name="productReview">The product review the comment is related to</param>
        /// <param name="comment">The comment text</param>
        /// <param name="helpful"></param>
        /// <returns>Returns the review comment record created</returns>
        protected virtual ProductReviewComment CreateProductReviewComment(Customer customer, ProductReview productReview, string comment, bool? helpful)
        {
            ProductReviewComment productReviewComment = productReview.GetNewProductReviewComment(customer, SiteContext.Current.CurrentCulture.ToString());

            productReviewComment.Comment = comment;

            // A null helpful value leaves both flags untouched. A true or false value sets them as
            // opposites, so a comment is never both helpful and unhelpful.
            if (helpful.HasValue)
            {
                productReviewComment.Helpful = helpful.Value;
                productReviewComment.Unhelpful = !helpful.Value;
            }

            productReviewComment.Ip = _clientContext.IpAddress;

            return _productReviewService.ExecuteProductReviewCommentPipeline(productReviewComment);
        }

        /// <summary>
        /// Changes the price group associated with the current visitor. If a basket already exists, its billing currency and order line prices
        /// are optionally updated to the new price group.
        /// </summary>
        /// <example>
        /// <code>CatalogLibrary.ChangePriceGroup(priceGroup);</code>
        /// </example>
        /// <param name="newPriceGroup"></param>
        /// <param name="changeBasketBillingCurrency">If a basket exist, the billing currency will be set to the new price groups currency</param>
        /// <exception cref="ArgumentNullException">An exception will be thrown if either the priceGroup or its currency is null.</exception>
        public virtual void ChangePriceGroup(PriceGroup newPriceGroup, bool changeBasketBillingCurrency = true)
        {
            Guard.Against.NullArgument(newPriceGroup);

            // The currency is checked up front because the basket's BillingCurrency is set from
            // it.
            Guard.Against.NullArgument(newPriceGroup.Currency);

            // The context price group is set before the basket is repriced. This means it is set
            // even if changeBasketBillingCurrency is false or there is no basket.
            _catalogContext.CurrentPriceGroup = newPriceGroup;

            PurchaseOrder basket = _orderContext.GetBasket().PurchaseOrder;

            // The basket is only touched when one exists and the caller asked for it. Otherwise
            // only the context price group changes, and any existing basket keeps its old currency
            // and prices.
            if (_orderContext.HasBasket && changeBasketBillingCurrency)
            {
                basket.BillingCurrency = newPriceGroup.Currency;

                /*Update orderlines pricing*/
                IEnumerable<OrderLine> orderLines = basket.OrderLines.ToList();
                foreach (OrderLine orderLine in orderLines)
                {
                    if (!TryUpdatePricingToMatchNewPriceGroup(newPriceGroup, orderLine))
                    {
                        basket.RemoveOrderLine(orderLine);
                    }
                }

                // A single save covers the currency change, the repriced lines and the removed
                // lines.
                basket.Save();
            }
        }

        /// <summary>
        /// Reprices one basket line for the given price group. Returns false if the product for the
        /// line's Sku and VariantSku is gone, or if there is no price or tax result. The caller
        /// then removes the line. The line is only changed when all three lookups succeed, so a
        /// failed line keeps its old price until it is removed.
        /// </summary>
        protected virtual bool TryUpdatePricingToMatchNewPriceGroup(PriceGroup priceGroup, OrderLine orderLine)
        {
            Product product = _productRepository.SingleOrDefault(x => x.Sku == orderLine.Sku && x.VariantSku == orderLine.VariantSku);
            if (product == null)
            {
                return false;
            }
            Money priceResult = _pricingService.GetProductPrice(product, priceGroup);
            if (priceResult == null)
            {
                return false;
            }
            // The price group's currency is overwritten with the currency the pricing service
            // returned, so the tax calculation on the next line works in that same currency. This
            // changes the passed-in price group object itself, not just a local value.
            priceGroup.Currency = priceResult.Currency;
            Money vatResult = _taxService.CalculateTax(product, priceGroup, priceResult);
            if (vatResult == null)
            {
                return false;
            }
            // Price, VAT and VAT rate are written together, so a line never mixes values from two
            // price groups.
            orderLine.Price = priceResult.Value;
            orderLine.VAT = vatResult.Value;
            orderLine.VATRate = priceGroup.VATRate;
            return true;
        }

        /// <summary>
        /// Deprecated: Use CalculatePrice(IList<Guid> productGuids, IList<Guid> priceGroupGuids) instead.
        /// Calculates product price for the provided product. If no catalog passed, the current context is used.
        /// </summary>
        /// <param name="product">The product to calculate price for</param>
        /// <param name="catalog">The catalog to calculate price for</param>
        /// <returns>The price calculation</returns>
        [Obsolete("Use 'ProductPriceCalculationResult CalculatePrice(IList<Guid> productGuids, IList<Guid> priceGroupGuids)' instead. This method is obsolete and will be removed in a future version.")]
        public virtual PriceCalculation CalculatePrice(Product product, ProductCatalog catalog = null)
        {
            return new PriceCalculation(product, catalog);
        }


        /// <summary>
        /// Calculates product price for the provided productGuids and price group guids.
        /// </summary>
        /// <param name="productGuids">The guids of the products to calculate price for</param>
        /// <param name="priceGroupGuids">Optional, the guids of the price groups to calculate price for. 
        /// If not given the current price group will be used.</param>
        /// <returns>The price calculation</returns>
        public virtual ProductPriceCalculationResult CalculatePrice(IList<Guid> productGuids, IList<Guid> priceGroupGuids = null)
        {
            // Without price groups, prices are worked out for the current context price group
            // only.
            if (priceGroupGuids == null)
            {
                priceGroupGuids = new List<Guid> { _catalogContext.CurrentPriceGroup.Guid };
            }
            
            return ProductPriceCalculationService.GetPrices(new ProductPriceCalculationArgs
            {
                ProductGuids = productGuids,
                PriceGroupGuids = priceGroupGuids
            });
        }

        /// <summary>
        /// Calculates product price for the provided products and price groups.
        /// </summary>
        /// <param name="products">The products to calculate price for</param>
        /// <param name="priceGroups">Optional, the price groups to calculate price for. If not specified, the current price group will be used</param>
        /// <returns>The price calculation</returns>
        public virtual ProductPriceCalculationResult CalculatePrice(IList<Product> products, IList<PriceGroup> priceGroups = null)
        {
            // Products are reduced to their Guids. A null products list throws here, and an empty
            // list is passed on as an empty Guid list.
            var productGuids = products.Select(x => x.Guid).ToList();
            if (priceGroups == null)
            {
                return CalculatePrice(productGuids);
            }

            var priceGroupGuids = priceGroups.Select(x=>x.Guid).ToList();
            return CalculatePrice(productGuids, priceGroupGuids);
        }

        /// <summary>
        /// Loads a catalog for a given name
        /// </summary>
        /// <param name="catalogNameOrId">The name or id of the product catalog</param>
        /// <returns>Returns a product catalog</returns>
        protected virtual ProductCatalog LoadCatalog(string catalogNameOrId = null)
        {
            // Test if catalog is null, we can then get the default one from the CatalogContext.
            if (string.IsNullOrWhiteSpace(catalogNameOrId))
            {
                return SiteContext.Current.CatalogContext.CurrentCatalog;
            }

            // Test if we can get the catalog from the repository from a given id, if this fails we try with name.
            int productCatalogId;
            ProductCatalog catalog = null;
            if (int.TryParse(catalogNameOrId, out productCatalogId))
            {
                // The id lookup does not check the current catalog group or the Deleted flag. The
                // name lookup below checks both.
                catalog = _productCatalogRepository.Get(productCatalogId);
            }

            if (catalog != null)
            {
                return catalog;
            }

            // Finally we try to get the catalog from the name.
            ProductCatalogGroup productCatalogGroup = SiteContext.Current.CatalogContext.CurrentCatalogGroup;
            return _productCatalogRepository.Select().FirstOrDefault(x => x.Name == catalogNameOrId && x.ProductCatalogGroup == productCatalogGroup && !x.Deleted);
        }

        /// <summary>
        /// Loads a catalog for a given id
        /// </summary>
        /// <param name="catalogId">The id of the product catalog</param>
        /// <returns>Returns a product catalog</returns>
        protected virtual ProductCatalog LoadCatalogById(int? catalogId = null)
        {
            // Test if catalog id is null, we can then get the default one from the CatalogContext.
            if (catalogId == null)
            {
                return SiteContext.Current.CatalogContext.CurrentCatalog;
            }

            // Test if we can get the catalog from the repository from a given id.
            ProductCatalog catalog = _productCatalogRepository.Get(catalogId);
            if (catalog != null)
            {
                return catalog;
            }

            // Finally we try to get the catalog from the id
            return _productCatalogRepository.Select().FirstOrDefault(x => x.Id == catalogId.Value && !x.Deleted);
        }

        /// <summary>
        /// Loads a category within a given catalog
        /// </summary>
        /// <param name="productCatalog">The product catalog the category must belong to</param>
        /// <param name="categoryNameOrId">The name of the category or the category id as first argument, this got changed with v6.1 as we try first to load the category by id.</param>
        /// <returns>Returns the category requested or null</returns>
        protected virtual Category LoadCategory(ProductCatalog productCatalog, string categoryNameOrId)
        {
            int categoryId;
            Category category = null;
            // A numeric value is tried as a category id first, and that lookup does not check the
            // given catalog or the Deleted flag. Only the name lookup below is limited to
            // productCatalog and to categories that are not deleted.
            if (int.TryParse(categoryNameOrId, out categoryId))
            {
                category = _categoryRepository.Get(categoryId);
            }

            // Return the category if it's not null, if it is we try to load it based on the name.
            if (category != null)
            {
                return category;
            }

            return _categoryRepository.Select().FirstOrDefault(x => x.ProductCatalog == productCatalog && x.Name == categoryNameOrId && !x.Deleted);
        }

        /// <summary>
        /// Loads a product for a given sku, or for a product id if no product has that sku.
        /// </summary>
        /// <param name="sku"></param>
        /// <returns></returns>
        protected virtual Product LoadProduct(string sku)
        {
            // An exact sku match on a main product (VariantSku null) wins. If one is found, it is
            // reloaded through SingleProductQuery so the result has the same shape as
            // GetProduct(int).
            Product product = _productRepository.Select().FirstOrDefault(x => x.Sku.Equals(sku) && x.VariantSku == null);
            if (product != null)
            {
                return _productRepository.Select(new SingleProductQuery(product.ProductId)).SingleOrDefault();
            }
            // Fallback when no product has this sku: a numeric string is treated as a product id.
            // For example, "123" is first tried as sku "123", then as ProductId 123. A sku that is
            // not numeric and matches nothing returns null.
            int productId;
            if (int.TryParse(sku, out productId))
            {
                product = _productRepository.Select(new SingleProductQuery(productId)).SingleOrDefault();
            }
            return product;
        }

        /// <summary>
        /// Loads a product variant for a given sku and a variant sku
        /// </summary>
        /// <param name="sku">The sku of the product. This is misleading, as i actually mean the masterProduct sku, all variants share</param>
        /// <param name="variantSku">The sku of the variant</param>
        /// <returns>Returns the product requested otherwise null</returns>
        protected virtual Product LoadProduct(string sku, string variantSku)
        {
            // Matches the main sku and the variant sku together. A null variantSku therefore
            // matches the main product itself.
            Product product = _productRepository.Select().FirstOrDefault(x => x.Sku == sku && x.VariantSku == variantSku);

            if (product != null)
            {
                return product;
            }
            int productId;
            int.TryParse(sku, out productId);

            int variantId;
            // Fallback only when both strings are numeric. The variant is then loaded by variantId
            // alone, so the sku's value does not limit the result.
            if (int.TryParse(variantSku, out variantId) && int.TryParse(sku, out productId))
            {
                product = _productRepository.Get(variantId);
            }

            return product;
        }

        /// <summary>
        /// Loads a customer associated with this particular request.
        /// </summary>
        /// <param name="customerId">The id of the customer. If null we try to fetch the customer from the client context</param>
        /// <returns>Returns the customer requested otherwise null</returns>
        protected virtual Customer LoadCustomer(int? customerId)
        {
            Customer customer;

            // A customer id that is given but unknown is treated as an error, not as an anonymous
            // visitor.
            if (customerId.HasValue)
            {
                customer = Customer.SingleOrDefault(x => x.CustomerId == customerId);
                if (customer == null)
                {
                    throw new ArgumentException(string.Format(ErrorMessages.CustomerDoesNotExist, customerId));
                }
            }
            else
            {
                customer = _clientContext.TryGetCustomer();
            }

            return customer;
        }

    }
}
