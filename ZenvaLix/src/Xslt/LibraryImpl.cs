namespace ZenvaLix.Xslt
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;
	using System.Xml.XPath;
	using ZenvaLix.EntitiesV2;
	using ZenvaLix.Xslt.Extensions;
	using ZenvaLix.Xslt.Rendering;
	using ZenvaLix.Catalog;
	using ZenvaLix.Marketing;
	using ZenvaLix.Content;
	using ZenvaLix.Transactions;
	using ZenvaLix.Infrastructure;
	using ZenvaLix.Runtime;
	using ZenvaLix.Xslt.Resources;

    /// <summary>
    /// This is the ZenvaLix Xslt Library.
    /// </summary>
	[Obsolete("This Class is deprecated. Use Lib from the ZenvaLix.Api namespace instead.")]
    public class LibraryImpl
	{
		readonly ICatalogContext _catalogContext;
		readonly ITaxService _taxService;

		public LibraryImpl(ICatalogContext catalogContext, ITaxService taxService)
		{
			_catalogContext = catalogContext;
			_taxService = taxService;
		}


		#region Helper methods

		private static IXmlRenderer<ProductCatalog> ProductCatalogRenderer
		{
			// Each read of this property resolves the renderer again, so callers that need one
			// instance across several calls keep it in a local.
			get { return ObjectFactory.Instance.Resolve<IXmlRenderer<ProductCatalog>>(); }
		}

		private static IXmlRenderer<Category> CategoryRenderer
		{
			get { return ObjectFactory.Instance.Resolve<IXmlRenderer<Category>>(); }
		}

		private static ProductRenderer ProductRenderer
		{
			get { return ObjectFactory.Instance.Resolve<ProductRenderer>(); }
		}

		private static IXmlRenderer<ProductReview> ProductReviewRenderer 
		{
			get { return ObjectFactory.Instance.Resolve<IXmlRenderer<ProductReview>>(); }
		}

		private static IXmlRenderer<PurchaseOrder> PurchaseOrderRenderer
		{
			get { return ObjectFactory.Instance.Resolve<IXmlRenderer<PurchaseOrder>>(); }
		}

		#endregion

		#region CatalogLibrary methods

		public virtual XPathNodeIterator GetAllCatalogs()
		{
			var productCatalogs = CatalogLibraryInternal.GetCatalogs();
			// The catalogs are wrapped in a single "catalogs" root element so that templates
			// always get one document, even when there are no catalogs.
			return ProductCatalogRenderer.RenderDocument(productCatalogs, "catalogs").GetXPathNodeIterator();
		}

		public virtual XPathNodeIterator GetCatalog(string catalogName)
		{
			var catalog = CatalogLibraryInternal.GetCatalog(catalogName);
			return ProductCatalogRenderer.RenderDocument(catalog).GetXPathNodeIterator();
		}

		public virtual XPathNodeIterator GetRootCategories(string catalogName, bool includeFullCategoryStructure)
		{
			var categories = CatalogLibraryInternal.GetRootCategories(catalogName);
			// With the full structure the structure renderer is used; otherwise only the
			// categories themselves are rendered by the plain category renderer.
			var renderer = includeFullCategoryStructure ? ObjectFactory.Instance.Resolve<CategoryStructureRenderer>() : CategoryRenderer;
			return renderer.RenderDocument(categories, "categories").GetXPathNodeIterator();
		}

		public virtual XPathNodeIterator GetRootCategories(string catalogName)
		{
			// The shorter overload always includes the full category structure.
			return GetRootCategories(catalogName, true);
		}

		public virtual XPathNodeIterator GetCategory(string catalogName, string categoryName, bool includeChildCategories)
		{
			return RenderCategory(CatalogLibraryInternal.GetCategory(categoryName, catalogName), includeChildCategories);
		}

		public virtual XPathNodeIterator GetCategory(string catalogName, string categoryName)
		{
			// The shorter overload always includes the child categories.
			return GetCategory(catalogName, categoryName, true);
		}

		public virtual XPathNodeIterator GetCategoryById(int categoryId)
		{
			// The shorter overload always includes the child categories.
			return GetCategoryById(categoryId, true);
		}

		public virtual XPathNodeIterator GetCategoryById(int categoryId, bool includeChildCategories)
		{
			return RenderCategory(CatalogLibraryInternal.GetCategory(categoryId), includeChildCategories);
		}

		/// <summary>
		/// Gets all categories for a specified product. It leverages
		/// the ZenvaLix Api.
		/// </summary>
		/// <param name="productId">Product id.</param>
		/// <param name="catalogName">Name of the product catalog.</param>
		/// <returns>Catalog XML.</returns>
		public XPathNodeIterator GetCategoriesForProduct(string catalogName, int productId)
		{
            var categories = CatalogLibraryInternal.GetCategories(catalogName, productId);
			return CategoryRenderer.RenderDocument(categories, "categories").GetXPathNodeIterator();
		}

		public virtual XPathNodeIterator GetProduct(string catalogName, string sku)
		{
			var catalog = CatalogLibraryInternal.GetCatalog(catalogName);
			var product = CatalogLibraryInternal.GetProduct(sku);
			// The renderer is held in a local because the property resolves on every read.
			// SetContext and RenderDocument must reach the same instance, or the catalog context
			// would be lost.
			var productRenderer = ProductRenderer;
			// The catalog context has to be set before rendering, since the renderer output
			// depends on it.
			productRenderer.SetContext(catalog);
			return productRenderer.RenderDocument(product).GetXPathNodeIterator();
		}

		public virtual XPathNodeIterator GetProduct(string catalogName, int id)
		{
			var catalog = CatalogLibraryInternal.GetCatalog(catalogName);
			var product = CatalogLibraryInternal.GetProduct(id);
			var productRenderer = ProductRenderer;
			productRenderer.SetContext(catalog);
			return productRenderer.RenderDocument(product).GetXPathNodeIterator();
		}


		public virtual XPathNodeIterator GetRelatedProducts(string catalogName, string sku)
		{
			return GetRelatedProducts(catalogName, sku, null);
		}

		public virtual XPathNodeIterator GetRelatedProducts(string catalogName, string sku, string relationTypeName)
		{
			var catalog = CatalogLibraryInternal.GetCatalog(catalogName);
			var relatedProdcuts = CatalogLibraryInternal.GetRelatedProducts(sku, relationTypeName);
			// This renderer is resolved once and kept in a local, so the catalog context set next
			// applies to the same instance that renders.
			var relatedProdcutsRenderer = ObjectFactory.Instance.Resolve<RelatedProductsRenderer>();
			relatedProdcutsRenderer.SetContext(catalog);
			return relatedProdcutsRenderer.RenderDocument(relatedProdcuts).GetXPathNodeIterator();
		}

		public virtual string GetNiceUrlForProduct(string catalogName, string categoryName, string sku)
		{
            return CatalogLibraryInternal.GetNiceUrlForProduct(catalogName, categoryName, sku);
        }

		public virtual string GetNiceUrlForProduct(string catalogName, string sku)
		{
            return CatalogLibraryInternal.GetNiceUrlForProduct(catalogName, sku);
        }

		public virtual string GetNiceUrlForVariant(string catalogName, string sku, string variantSku)
		{
            return CatalogLibraryInternal.GetNiceUrlForVariant(catalogName, sku, variantSku);
        }

		public virtual string GetNiceUrlForVariant(string catalogName, string categoryName, string sku, string variantSku)
		{
            return CatalogLibraryInternal.GetNiceUrlForVariant(catalogName, categoryName, sku, variantSku);
        }

		public virtual string GetNiceUrlForCategory(string catalogName, string categoryName)
		{
            return CatalogLibraryInternal.GetNiceUrlForCategory(catalogName, categoryName);
        }

		public virtual string GetNiceUrlForCatalog(string catalogName)
		{
            return CatalogLibraryInternal.GetNiceUrlForCatalog(catalogName);
        }

	    private static CatalogLibraryInternal CatalogLibraryInternal
	    {
            get { return ObjectFactory.Instance.Resolve<CatalogLibraryInternal>(); }
	    }

		/// <summary>
		/// Builds one category document with two added children. The "childCategories" element is
		/// always appended, and it stays empty when child categories are excluded or there are
		/// none. The "childProducts" element follows it and is always filled.
		/// </summary>
		private static XPathNodeIterator RenderCategory(Category category, bool includeChildCategories)
		{
			// This is kept in a local so the same renderer instance renders both the category and
			// its children.
			var categoryRenderer = CategoryRenderer;
			var result = categoryRenderer.RenderDocument(category);
			// The element is created on the result document, so the rendered children can be
			// appended without importing nodes.
			var childCategoriesNode = result.CreateElement("childCategories");

			var index = 0;

			if (includeChildCategories)
			{
                foreach (var childCategory in CatalogLibraryInternal.GetCategories(category))
				{
					// Each child receives a running position, starting at 0 (for example 0, 1, 2
					// for three children).
					childCategoriesNode.AppendChild(categoryRenderer.Render(result, childCategory, index++));
				}
			}

			// The element is appended after the loop, which leaves an empty element in the
			// document when child categories are excluded.
			result.DocumentElement.AppendChild(childCategoriesNode);

			var childProductsElement = result.CreateElement("childProducts");

			var productRenderer = ProductRenderer;
			// Products are rendered in the category's own catalog, not in a catalog chosen by the
			// caller.
			productRenderer.SetContext(category.ProductCatalog);

			// The counter is reset so product positions start at 0, independent of how many child
			// categories came before.
			index = 0;
            foreach (var product in CatalogLibraryInternal.GetProductsInCategory(category))
			{
				childProductsElement.AppendChild(productRenderer.Render(result, product, index++));
			}
			// The products element always comes after the child categories element in the
			// document.
			result.DocumentElement.AppendChild(childProductsElement);

			return result.GetXPathNodeIterator();
		}

		/// <summary>
		/// Gets the product reviews for product.
		/// </summary>
		/// <param name="sku">SKU of the product</param>
		/// <returns>A collection of product review elements</returns>
		public virtual XPathNodeIterator GetProductReviews(string sku)
		{
			// By default, only reviews from the current product catalog group are included.
			return GetProductReviews(sku, false);
		}

		/// <summary>
		/// Gets the product reviews for product.
		/// </summary>
		/// <param name="sku">SKU of the product</param>
		/// <param name="includeAllProductCatalogGroups">If true, all product reviews are included for the variants amongst all product catalog groups for this product instance</param>
		/// <returns>A collection of product review elements</returns>
		public virtual XPathNodeIterator GetProductReviews(string sku, bool includeAllProductCatalogGroups)
		{
          var productReviews = CatalogLibraryInternal.GetProductReviews(sku, includeAllProductCatalogGroups);
			return ProductReviewRenderer.RenderDocument(productReviews, "productReviews").GetXPathNodeIterator();
		}


		/// <summary>
		/// Get the specified product review
		/// </summary>
		/// <param name="productReviewId">The product rewiew id</param>
		/// <returns>a product review element</returns>
		public virtual XPathNodeIterator GetProductReview(int productReviewId)
		{
            var productReview = CatalogLibraryInternal.GetProductReview(productReviewId);
			return ProductReviewRenderer.RenderDocument(productReview).GetXPathNodeIterator();
		}

		/// <summary>
		/// Adds a simple product rating to a product (not product review), adding to the total out of 5
		/// </summary>
		/// <param name="sku">SKU of the product</param>
		/// <param name="rating">Rating for this product, needs to be a value between 1-5</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddProductRating(string sku, int rating)
		{
            // A plain rating passes no customer, headline or text. Those arguments are left null.
            CatalogLibraryInternal.AddProductRating(sku, rating, null, null, null);
			return CreateMessageXml(Messages.ProductRatingAdded);
		}

		/// <summary>
		/// Adds a simple product rating to a product (not product review), adding to the total out of 5
		/// </summary>
		/// <param name="sku">SKU of the product</param>
		/// <param name="rating">Rating for this product, needs to be a value between 1-5</param>
		/// <param name="customerId">Unique id of the customer</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddProductRating(string sku, int rating, int customerId)
		{
            CatalogLibraryInternal.AddProductRating(sku, rating, customerId, null, null);
			return CreateMessageXml(Messages.ProductRatingAdded);
		}

		/// <summary>
		/// Adds the product review.
		/// </summary>
		/// <param name="sku">SKU for the product.</param>
		/// <param name="reviewHeadline">The review headline.</param>
		/// <param name="reviewText">The review text.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddProductReview(string sku, string reviewHeadline, string reviewText)
		{
            // A review without a rating passes null for the rating, and it is stored through the
            // same rating call.
            CatalogLibraryInternal.AddProductRating(sku, null, null, reviewHeadline, reviewText);
			return CreateMessageXml(Messages.ProductReviewAdded);
		}

		/// <summary>
		/// Adds the product review.
		/// </summary>
		/// <param name="sku">SKU for the product.</param>
		/// <param name="rating">Rating for this product, needs to be a value between 1-5</param>
		/// <param name="reviewHeadline">The review headline.</param>
		/// <param name="reviewText">The review text.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddProductReview(string sku, int rating, string reviewHeadline, string reviewText)
		{
            CatalogLibraryInternal.AddProductRating(sku, rating, null, reviewHeadline, reviewText);
			return CreateMessageXml(Messages.ProductReviewAdded);
		}

		/// <summary>
		/// Adds the product review.
		/// </summary>
		/// <param name="sku">SKU for the product.</param>
		/// <param name="rating">Rating for this product, needs to be a value between 1-5</param>
		/// <param name="reviewHeadline">The review headline.</param>
		/// <param name="reviewText">The review text.</param>
        /// <param name="customerId">Unique identifier of customer</param>
        /// <returns></returns>
		public virtual XPathNodeIterator AddProductReview(string sku, int rating, string reviewHeadline, string reviewText, int customerId)
		{
            CatalogLibraryInternal.AddProductRating(sku, rating, customerId, reviewHeadline, reviewText);
			return CreateMessageXml(Messages.ProductReviewAdded);
		}

		/// <summary>
		/// Reports the product review as abuse.
		/// </summary>
		/// <param name="productReviewId">The product review id.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator ReportProductReviewAsAbuse(int productReviewId)
		{
            CatalogLibraryInternal.ReportProductReviewAsAbuse(productReviewId);
			return CreateMessageXml(Messages.ProductReviewReportedAsAbuse);
		}

		/// <summary>
		/// Adds the product review comment.
		/// </summary>
		/// <param name="productReviewId">The product review id.</param>
		/// <param name="comment">The comment.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddProductReviewCommentWithoutHelpfulness(int productReviewId, string comment)
		{
            // Helpfulness is left null here, so the comment neither marks the review helpful nor
            // unhelpful. The reply uses the same message as the helpfulness overloads.
            CatalogLibraryInternal.AddProductReviewComment(productReviewId, null, comment, null);
			return CreateMessageXml(Messages.ProductReviewHelpfulAdded);
		}

        /// <summary>
        /// Adds the product review comment.
        /// </summary>
        /// <param name="productReviewId">The product review id.</param>
        /// <param name="helpful">if set to <c>true</c> product review is marked helpful.</param>
        /// <returns>
        /// XML output structure
        /// </returns>
        public virtual XPathNodeIterator AddProductReviewComment(int productReviewId, bool helpful)
        {
            // No comment text or customer is given, so only the helpfulness vote is recorded.
            CatalogLibraryInternal.AddProductReviewComment(productReviewId, helpful, null, null);
            return CreateMessageXml(Messages.ProductReviewHelpfulAdded);
        }

		/// <summary>
		/// Adds the product review comment.
		/// </summary>
		/// <param name="productReviewId">The product review id.</param>
		/// <param name="helpful">if set to <c>true</c> product review is marked helpful.</param>
		/// <param name="commentText">A comment about the review. </param>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator AddProductReviewComment(int productReviewId, bool helpful, string commentText)
        {
            CatalogLibraryInternal.AddProductReviewComment(productReviewId, helpful, commentText, null);
            return CreateMessageXml(Messages.ProductReviewHelpfulAdded);
        }

		/// <summary>
		/// Adds the product review comment.
		/// </summary>
		/// <param name="productReviewId">The product review id.</param>
		/// <param name="helpful">if set to <c>true</c> product review is marked helpful.</param>
		/// <param name="commentText">A comment about the review. </param>
		/// <param name="customerId">The unique identifier of customer.</param>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator AddProductReviewComment(int productReviewId, bool helpful, string commentText, int customerId)
        {
            CatalogLibraryInternal.AddProductReviewComment(productReviewId, helpful, commentText, customerId);
            return CreateMessageXml(Messages.ProductReviewHelpfulAdded);
        }

		/// <summary>
		/// Reports the product review comment as abuse.
		/// </summary>
		/// <param name="productReviewCommentId">The product review comment id.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator ReportProductReviewCommentAsAbuse(int productReviewCommentId)
		{
            CatalogLibraryInternal.ReportProductReviewCommentAsAbuse(productReviewCommentId);
			return CreateMessageXml(Messages.ProductReviewCommentReportedAsAbuse);
		}
		#endregion

		#region MarketingLibrary methods

		public virtual XPathNodeIterator AddVoucher(string voucherCode)
		{
            MarketingLibraryInternal.AddVoucher(voucherCode);
			return CreateMessageXml(Messages.VoucherAdded);
		}
		#endregion

		#region Campaign methods

		public virtual XPathNodeIterator GetTargetedCampaignItems()
		{
            var campaignItems = MarketingLibraryInternal.GetTargetedCampaignItems();
			// The campaign items are rendered first. The single-product awards are then appended
			// below the same root.
			var result = ObjectFactory.Instance.Resolve<IXmlRenderer<CampaignItem>>().RenderDocument(campaignItems, "campaignItems");

			var index = 0;
			// All single-product awards go inside one extra element, which is named "campaignItem"
			// like its siblings. Templates that select campaignItem nodes will also match this
			// wrapper.
			var singleProductAwardsElement = result.CreateElement("campaignItem");

			// This renderer is built directly with the injected catalog context and tax service,
			// not resolved from the factory.
			var singleProductAwardRenderer = new SingleProductAwardRenderer(_catalogContext, _taxService);

			foreach (var singleProductCampaignItem in MarketingLibraryInternal.GetSingleProductCampaignItems())
			{
				// Awards are numbered from 0 in the order they are returned.
				singleProductAwardsElement.AppendChild(singleProductAwardRenderer.Render(result, singleProductCampaignItem, index++));
			}

			// The wrapper is appended even when there are no single-product awards, so it can be
			// empty.
			result.DocumentElement.AppendChild(singleProductAwardsElement);

			return result.GetXPathNodeIterator();
		}

        private static MarketingLibraryInternal MarketingLibraryInternal
        {
            get { return ObjectFactory.Instance.Resolve<MarketingLibraryInternal>(); }
        }
		#endregion

		#region PurchaseOrderLibrary Methods

		/// <summary>
		/// Checks to see if there is an existing basket
		/// </summary>
		/// <returns>True if there is an existing basket.</returns>
		public virtual bool HasBasket()
		{
            return TransactionLibraryInternal.HasBasket();
		}

		/// <summary>
		/// Gets the current basket.
		/// </summary>
		/// <returns></returns>
		public virtual XPathNodeIterator GetBasket()
		{
			// The basket is fetched without creating one. The PurchaseOrder is then read straight
			// from the result.
			return RenderPurchaseOrder(TransactionLibraryInternal.GetBasket(false).PurchaseOrder);
		}

		/// <summary>
		/// Gets the current basket.
		/// </summary>
		/// <param name="create">if set to <c>true</c> [create].</param>
		/// <returns>
		/// XML output structure
		/// </returns>
		public virtual XPathNodeIterator GetBasket(bool create)
		{
			return RenderPurchaseOrder(TransactionLibraryInternal.GetBasket(create).PurchaseOrder);
		}

		/// <summary>
		/// Creates a new basket in the given catalog
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator NewBasket(string catalogName)
		{
            return RenderPurchaseOrder(TransactionLibraryInternal.NewBasket(catalogName).PurchaseOrder);
		}

		/// <summary>
		/// Gets the purchase order. Throws an exception if user does not have permission
		/// </summary>
		/// <param name="orderNumber">The order number.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetPurchaseOrder(string orderNumber)
		{
            // By default, the order is not checked against the current member.
            return RenderPurchaseOrder(TransactionLibraryInternal.GetPurchaseOrder(orderNumber, false));
		}

		/// <summary>
		/// Gets the purchase order. Throws an exception if user does not have permission
		/// </summary>
		/// <param name="orderNumber">The order number.</param>
		/// <param name="validateForCurrentMember">if set to <c>true</c> [validate for current member].</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetPurchaseOrder(string orderNumber, bool validateForCurrentMember)
		{
            return RenderPurchaseOrder(TransactionLibraryInternal.GetPurchaseOrder(orderNumber, validateForCurrentMember));
		}

		/// <summary>
		/// Gets the purchase order. Throws an exception if user does not have permission
		/// </summary>
		/// <param name="orderGuid">The orderGuid.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetPurchaseOrderByGuid(string orderGuid)
		{
			// The guid string is passed on unchanged as the order lookup key.
			return this.GetPurchaseOrder(orderGuid);
		}

		/// <summary>
		/// Gets the purchase order. Throws an exception if user does not have permission
		/// </summary>
		/// <param name="orderGuid">The orderGuid.</param>
		/// <param name="validateForCurrentMember">if set to <c>true</c> [validate for current member].</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetPurchaseOrderByGuid(string orderGuid, bool validateForCurrentMember)
		{
			return this.GetPurchaseOrder(orderGuid, validateForCurrentMember);
		}

		/// <summary>
		/// Gets the purchase order by looking up the payment reference. This is usefull usually in facilitated payment methods callbacks.
		/// </summary>
		/// <param name="paymentReferenceId">The payment reference id.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetPurchaseOrderByPaymentReference(string paymentReferenceId)
		{
			return RenderPurchaseOrder(TransactionLibraryInternal.GetPurchaseOrderByPaymentReference(paymentReferenceId));
		}

		/// <summary>
		/// Adds an item to the currents users basket.
		/// </summary>
		/// <param name="catalogName">Name of the catalog</param>
		/// <param name="quantity">The number of products to add</param>
		/// <param name="sku">The product as.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku)
		{
			// The two trailing flags are both true here, so a quantity for the same product is
			// added to an existing line item.
			TransactionLibraryInternal.AddToBasket(catalogName, quantity, sku, null, true, true);
			return CreateMessageXml(Messages.ProductAddedToBasket);
		}

		/// <summary>
		/// Adds an item to the currents users basket.
		/// </summary>
		/// <param name="catalogName">Name of the catalog</param>
		/// <param name="quantity">The number of products to add</param>
		/// <param name="sku">The product where we want to add</param>
		/// <param name="variantSku">The variant sku.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku, string variantSku)
		{
			TransactionLibraryInternal.AddToBasket(catalogName, quantity, sku, variantSku, true, true);
			return CreateMessageXml(Messages.ProductAddedToBasket);
		}

		/// <summary>
		/// Adds an item to the currents users basket.
		/// </summary>
		/// <param name="catalogName">Name of the catalog</param>
		/// <param name="quantity">The number of products to add</param>
		/// <param name="sku">The product where we want to add</param>
		/// <param name="variantSku">The variant sku.</param>
		/// <param name="addToExistingLineItem"> </param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku, string variantSku, bool addToExistingLineItem)
		{
            // Only the existing-line-item flag is exposed to the caller. The last flag is always
            // true.
            TransactionLibraryInternal.AddToBasket(catalogName, quantity, sku, variantSku, addToExistingLineItem, true);
			return CreateMessageXml(Messages.ProductAddedToBasket);
		}

        /// <summary>
        /// Updates the number of a line item
        /// </summary>
        /// <param name="lineItemIndex">index of the line item.</param>
        /// <param name="newQuantity">new quantity value.</param>
        public virtual XPathNodeIterator UpdateLineItem(int lineItemIndex, int newQuantity)
        {
            TransactionLibraryInternal.UpdateLineItem(lineItemIndex, newQuantity);
            return CreateMessageXml(Messages.LineItemUpdated);
        }


		/// <summary>
		/// Deletes the line item.
		/// </summary>
		/// <param name="lineItemIndex">The line item index.</param>
		public virtual void DeleteLineItem(int lineItemIndex)
		{
            TransactionLibraryInternal.DeleteLineItem(lineItemIndex);
		}

		/// <summary>
		/// Clears the basket.
		/// </summary>
		public virtual void ClearBasket()
		{
            TransactionLibraryInternal.ClearBasket();
		}

		/// <summary>
		/// Executes the checkout pipeline. 
		/// </summary>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator Checkout()
		{
			return RenderPurchaseOrder(TransactionLibraryInternal.Checkout());
		}

		/// <summary>
		/// Generate a unique order number. Configured in the web.config of the Zenvalix backoffice
		/// </summary>
		/// <returns>a unique order number for the order.</returns>
		public virtual XPathNodeIterator AssignOrderNumber()
		{
           // Passing null lets the order number be generated, and the generated number is returned
           // in the message.
           var orderNumber = TransactionLibraryInternal.AssignOrderNumber(null);
			return CreateMessageXml(orderNumber);
		}

		/// <summary>
		/// Assigns a specific order number for an order.
		/// </summary>
		/// <param name="orderNumber">The order number.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator AssignOrderNumber(string orderNumber)
		{
            TransactionLibraryInternal.AssignOrderNumber(orderNumber);
			// The reply echoes the number given by the caller, not a value read back after
			// assignment.
			return CreateMessageXml(orderNumber);
		}

		/// <summary>
		/// Executes a given pipeline
		/// </summary>
		/// <param name="pipelineName">Name of the pipeline.</param>
		public virtual XPathNodeIterator ExecuteOrderPipeline(string pipelineName)
		{
            TransactionLibraryInternal.ExecuteOrderPipeline(pipelineName);
			return CreateMessageXml(Messages.PipelineExecutionSuccess);
		}

		public virtual XPathNodeIterator ExecuteBasketPipeline()
		{
            TransactionLibraryInternal.ExecuteBasketPipeline();
			return CreateMessageXml(Messages.PipelineExecutionSuccess);
		}

		/// <summary>
		/// Changes the status of an order
		/// </summary>
		/// <param name="orderNumber">The order number.</param>
		/// <param name="newStatus">The new status.</param>
		public virtual void ChangeOrderStatus(string orderNumber, string newStatus)
		{
            TransactionLibraryInternal.ChangeOrderStatus(orderNumber, newStatus);
		}

		/// <summary>
		/// Sets the purchase order note.
		/// </summary>
		/// <param name="note">The note.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator SetPurchaseOrderNote(string note)
		{
            TransactionLibraryInternal.SetPurchaseOrderNote(note);
			return CreateMessageXml(Messages.Succes);
		}

		/// <summary>
		/// Sets the order property.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator SetOrderProperty(string key, string value)
		{
            TransactionLibraryInternal.SetOrderProperty(key, value);
			return CreateMessageXml(Messages.Succes);
		}

		/// <summary>
		/// Sets a property on a line item on the purchase order
		/// </summary>
		/// <param name="lineItemIndex">The line item index.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public virtual XPathNodeIterator SetOrderProperty(int lineItemIndex, string key, string value)
		{
            TransactionLibraryInternal.SetOrderProperty(lineItemIndex, key, value);
			return CreateMessageXml(Messages.Succes);
		}

        private static TransactionLibraryInternal TransactionLibraryInternal
        {
            get { return ObjectFactory.Instance.Resolve<TransactionLibraryInternal>(); }
        }


        //Helper: Render PurchaseOrder
        private static XPathNodeIterator RenderPurchaseOrder(PurchaseOrder purchaseOrder)
		{
            return PurchaseOrderRenderer.RenderDocument(purchaseOrder).GetXPathNodeIterator();
		}

        //Helper: Render PurchaseOrders
        private static XPathNodeIterator RenderPurchaseOrders(ICollection<PurchaseOrder> purchaseOrder)
        {
            return PurchaseOrderRenderer.RenderDocument(purchaseOrder, "purchaseOrders").GetXPathNodeIterator();
        }

		/// <summary>
		/// Creates a message xml
		/// </summary>
		/// <param name="message">The message.</param>
		/// <returns></returns>
		public virtual XPathNodeIterator CreateMessageXml(string message, params string[] parameters)
		{
			var xmlMessage = new XmlDocument();
			// The message is used as a format string and then parsed as XML. Literal braces in it
			// must be doubled, and any markup in it must be well formed, or the call throws. For
			// example, "Added {0}" with "x" gives <message>Added x</message>.
			xmlMessage.LoadXml("<message>" + string.Format(message, parameters) + "</message>");
			return xmlMessage.GetXPathNodeIterator();
		}

		/// <summary>
		/// Gets all countries.
		/// </summary>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetCountries()
		{
			var countries = TransactionLibraryInternal.GetCountries();
			return ObjectFactory.Instance.Resolve<IXmlRenderer<Country>>().RenderDocument(countries, "countries").GetXPathNodeIterator();
		}

		/// <summary>
		/// Gets all shipping methods.
		/// </summary>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetShippingMethods()
		{
			// Passing null requests shipping methods without naming a shipping address.
			var shippingMethods = TransactionLibraryInternal.GetShippingMethods((string)null);
			return ObjectFactory.Instance.Resolve<IXmlRenderer<ShippingMethod>>().RenderDocument(shippingMethods, "shippingMethods").GetXPathNodeIterator();
		}

		/// <summary>
		/// Gets all shipping methods.
		/// </summary>
		/// <param name="shippingAddressName">Name of the shipping address.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetShippingMethods(string shippingAddressName)
		{
			var shippingMethods = TransactionLibraryInternal.GetShippingMethods(shippingAddressName);
			return ObjectFactory.Instance.Resolve<IXmlRenderer<ShippingMethod>>().RenderDocument(shippingMethods, "shippingMethods").GetXPathNodeIterator();
		}

		/// <summary>
		/// Creates the shipment.
		/// </summary>
		/// <param name="shippingMethodId">The shipping method id.</param>
		/// <param name="shippingAddressName">Name of the shipping address.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator CreateShipment(int shippingMethodId, string shippingAddressName)
		{
            // By default, an existing shipment is not overwritten.
            TransactionLibraryInternal.CreateShipment(shippingMethodId, shippingAddressName, false);
			return CreateMessageXml(Messages.ShipmentUpdated);
		}

		/// <summary>
		/// Creates the shipment.
		/// </summary>
		/// <param name="shippingMethodId">The shipping method id.</param>
		/// <param name="shippingAddressName">Name of the shipping address.</param>
		/// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator CreateShipment(int shippingMethodId, string shippingAddressName, bool overwriteExisting)
		{
            TransactionLibraryInternal.CreateShipment(shippingMethodId, shippingAddressName, overwriteExisting);
			return CreateMessageXml(Messages.ShipmentUpdated);
		}

		/// <summary>
		/// Deletes the shipment.
		/// </summary>
		/// <param name="shipmentId">The shipment id.</param>
		public virtual void DeleteShipment(int shipmentId)
		{
            TransactionLibraryInternal.DeleteShipment(shipmentId);
		}

		/// <summary>
		/// Gets all payemnt methods.
		/// </summary>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator GetPaymentMethods()
		{
			// Passing null requests payment methods without naming a shipping address.
			return GetPaymentMethods(null);
		}

		/// <summary>
		/// Gets all payment methods.
		/// </summary>
		/// <param name="shippingAddressName">Name of the shipping address.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetPaymentMethods(string shippingAddressName)
		{
			var paymentMethods = TransactionLibraryInternal.GetPaymentMethods(shippingAddressName);
			return ObjectFactory.Instance.Resolve<IXmlRenderer<PaymentMethod>>().RenderDocument(paymentMethods, "paymentMethods").GetXPathNodeIterator();
		}

		/// <summary>
		/// Creates the payment.
		/// </summary>
		/// <param name="paymentMethodId">The payment method id.</param>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator CreatePayment(int paymentMethodId)
		{
            TransactionLibraryInternal.CreatePayment(paymentMethodId);
			return CreateMessageXml(Messages.PaymentUpdated);
		}

		/// <summary>
		/// Creates the payment.
		/// </summary>
		/// <param name="paymentMethodId">The payment method id.</param>
		/// <param name="amount">The amount.</param>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator CreatePayment(int paymentMethodId, decimal amount)
		{
            TransactionLibraryInternal.CreatePayment(paymentMethodId, amount);
			return CreateMessageXml(Messages.PaymentUpdated);
		}

		/// <summary>
		/// Creates the payment.
		/// </summary>
		/// <param name="paymentMethodId">The payment method id.</param>
		/// <param name="amount">The amount.</param>
		/// <param name="requestPayment">if set to <c>true</c> [request payment].</param>
		/// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator CreatePayment(int paymentMethodId, decimal amount, bool requestPayment, bool overwriteExisting)
		{
            TransactionLibraryInternal.CreatePayment(paymentMethodId, amount, requestPayment, overwriteExisting);
			return CreateMessageXml(Messages.PaymentUpdated);
		}

		/// <summary>
		/// Request / execute the payment. Triggers the payment pipeline.
		/// </summary>
		/// <param name="paymentId">The payment id.</param>
        public virtual XPathNodeIterator RequestPayment(int paymentId)
		{
            TransactionLibraryInternal.RequestPayment(paymentId);
			return CreateMessageXml(Messages.PaymentUpdated);
		}

		/// <summary>
		/// Requests payment for current basket. Should be executed from the payment provider "referesh.aspx" page.
		/// </summary>
        public virtual XPathNodeIterator RequestPayments()
        {
            TransactionLibraryInternal.RequestPayments();
            return CreateMessageXml(Messages.PaymentUpdated);
        }

		/// <summary>
		/// Renders the payment form. Facilitated payment providers need to implement the <c>IFacilitatedPaymentHandler interface</c>
		/// </summary>
		/// <param name="paymentIdentifier">The payment identifier.</param>
		/// <returns>
		/// Html fragment rendering 
		/// </returns>
        public virtual string RenderPaymentForm(string paymentIdentifier)
		{
			return TransactionLibraryInternal.RenderPaymentForm(paymentIdentifier);
		}

		/// <summary>
		/// Edits the customer.
		/// </summary>
		/// <param name="firstName">First name of the customer.</param>
		/// <param name="lastName">Last name of the customer.</param>
		/// <param name="emailAddress">Email address of the customer.</param>
		/// <param name="phoneNumber">Phone number of the customer.</param>
		/// <param name="mobilePhoneNumber">Mobil phone number of the customer.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator EditCustomer(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber)
		{
            TransactionLibraryInternal.EditCustomer(firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber);
			return CreateMessageXml(Messages.CustomerUpdated);
		}

		/// <summary>
		/// Edits the billing information.
		/// </summary>
		/// <param name="firstName">First name of the customer.</param>
		/// <param name="lastName">Last name of the customer.</param>
		/// <param name="emailAddress">Email address of the customer.</param>
		/// <param name="phoneNumber">Phone number of the customer.</param>
		/// <param name="mobilePhoneNumber">Mobil phone number of the customer.</param>
		/// <param name="company">The company.</param>
		/// <param name="line1">The line1.</param>
		/// <param name="line2">The line2.</param>
		/// <param name="postalCode">The postal code.</param>
		/// <param name="city">The city.</param>
		/// <param name="state">The state.</param>
		/// <param name="attention">The attention.</param>
		/// <param name="countryId">The country id.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator EditBillingInformation(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
		{
            TransactionLibraryInternal.EditBillingInformation(firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2, postalCode, city, state, attention, countryId);
			return CreateMessageXml(Messages.BillingInformationUpdated);
		}

		/// <summary>
		/// Edits the shipment information.
		/// </summary>
		/// <param name="addressName">Name of the address.</param>
		/// <param name="firstName">First name of the customer.</param>
		/// <param name="lastName">Last name of the customer.</param>
		/// <param name="emailAddress">Email address of the customer.</param>
		/// <param name="phoneNumber">Phone number of the customer.</param>
		/// <param name="mobilePhoneNumber">Mobil phone number of the customer.</param>
		/// <param name="company">The company.</param>
		/// <param name="line1">The line1.</param>
		/// <param name="line2">The line2.</param>
		/// <param name="postalCode">The postal code.</param>
		/// <param name="city">The city.</param>
		/// <param name="state">The state.</param>
		/// <param name="attention">The attention.</param>
		/// <param name="countryId">The country id.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator EditShipmentInformation(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
		{
            TransactionLibraryInternal.EditShipmentInformation(addressName, firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2, postalCode, city, state, attention, countryId);
			return CreateMessageXml(Messages.ShipmentInformationUpdated);
		}
		/// <summary>
		/// Edits the customer address.
		/// </summary>
		/// <param name="addressName">Name of the address.</param>
		/// <param name="firstName">First name of the customer.</param>
		/// <param name="lastName">Last name of the customer.</param>
		/// <param name="emailAddress">Email address of the customer.</param>
		/// <param name="phoneNumber">Phone number of the customer.</param>
		/// <param name="mobilePhoneNumber">Mobil phone number of the customer.</param>
		/// <param name="company">The company.</param>
		/// <param name="line1">The line1.</param>
		/// <param name="line2">The line2.</param>
		/// <param name="postalCode">The postal code.</param>
		/// <param name="city">The city.</param>
		/// <param name="state">The state.</param>
		/// <param name="attention">The attention.</param>
		/// <param name="countryId">The country id.</param>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator EditCustomerAddress(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            TransactionLibraryInternal.EditCustomerAddress(addressName, firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2,
                                                     postalCode, city, state, attention, countryId);

            return CreateMessageXml(Messages.AddressUpdated);
        }

		/// <summary>
		/// Edits the order address.
		/// </summary>
		/// <param name="addressName">Name of the address.</param>
		/// <param name="firstName">First name of the customer.</param>
		/// <param name="lastName">Last name of the customer.</param>
		/// <param name="emailAddress">Email address of the customer.</param>
		/// <param name="phoneNumber">Phone number of the customer.</param>
		/// <param name="mobilePhoneNumber">Mobil phone number of the customer.</param>
		/// <param name="company">The company.</param>
		/// <param name="line1">The line1.</param>
		/// <param name="line2">The line2.</param>
		/// <param name="postalCode">The postal code.</param>
		/// <param name="city">The city.</param>
		/// <param name="state">The state.</param>
		/// <param name="attention">The attention.</param>
		/// <param name="countryId">The country id.</param>
		/// <returns>XML output structure</returns>
        public virtual XPathNodeIterator EditOrderAddress(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {

           TransactionLibraryInternal.EditOrderAddress(addressName, firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2,
                                                      postalCode, city, state, attention, countryId);

            return CreateMessageXml(Messages.AddressUpdated);
        }

		/// <summary>
		/// Gets the current customer. Throws an exception if the user does not have permission
		/// </summary>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator GetCurrentCustomer()
		{
            var customer = TransactionLibraryInternal.GetCurrentCustomer();
			var customerRenderer = ObjectFactory.Instance.Resolve<IXmlRenderer<Customer>>();
			// An empty "customer" document is built first, so templates get a customer root even
			// when there is no current customer.
			var xml = customerRenderer.RenderDocument(Enumerable.Empty<Customer>(), "customer");
			// This replaces the empty document only when a customer exists.
			if (customer != null) xml = customerRenderer.RenderDocument(customer);
			return xml.GetXPathNodeIterator();
		}

		public virtual XPathNodeIterator GetMemberOrderHistory()
		{
			// Passing a null status and false fetches the history without a status filter, for the
			// current catalog group only.
			return RenderPurchaseOrders(TransactionLibraryInternal.GetMemberOrderHistory(null, false));
		}

		public virtual XPathNodeIterator GetMemberOrderHistory(string statusName)
		{
            // Only the current catalog group is searched here.
            return RenderPurchaseOrders(TransactionLibraryInternal.GetMemberOrderHistory(statusName, false));
		}

		public virtual XPathNodeIterator GetMemberOrderHistory(string statusName, bool allCatalogGroups)
		{
            return RenderPurchaseOrders(TransactionLibraryInternal.GetMemberOrderHistory(statusName, allCatalogGroups));
		}

		/// <summary>
		/// Sends the email.
		/// </summary>
		/// <param name="emailTypeName">Name of the email type.</param>
		/// <param name="orderNumber">The order number.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator SendEmail(string emailTypeName, string orderNumber)
		{
            TransactionLibraryInternal.SendEmail(emailTypeName, orderNumber);
			return CreateMessageXml(Messages.Succes);
		}

		/// <summary>
		/// Sends the email.
		/// </summary>
		/// <param name="emailAddress">The email address.</param>
		/// <param name="emailTypeName">Name of the email type.</param>
		/// <param name="orderNumber">The order number.</param>
		/// <returns>XML output structure</returns>
		public virtual XPathNodeIterator SendEmail(string emailAddress, string emailTypeName, string orderNumber)
		{
            TransactionLibraryInternal.SendEmail(emailAddress, emailTypeName, orderNumber);
			return CreateMessageXml(Messages.Succes);
		}

		public virtual string FormatCurrency(string amount)
		{
			// The amount is passed on as a string, so it is parsed and formatted by the
			// transaction library, which also returns the result.
			return TransactionLibraryInternal.FormatCurrency(amount);
		}

		public virtual string FormatCurrency(string amount, string cultureCode)
		{
            return TransactionLibraryInternal.FormatCurrency(amount, cultureCode);
		}
		#endregion
    }
}
