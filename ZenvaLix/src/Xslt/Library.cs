using System.Web;
using System.Xml.XPath;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Marketing;
using ZenvaLix.Search;

namespace ZenvaLix.Xslt
{
    /// <summary>
    /// Offers functions that can
    /// be used in XSLT.
    /// 
    /// An instance of this class is
    /// exposed under the "zenvalix"
    /// namespace
    /// </summary> 
    public class Library
    {
        /// <summary>
        /// Every public function reaches the implementation through this property. Nothing is
        /// cached here, so each call resolves LibraryImpl from ObjectFactory again, and its
        /// lifetime is whatever that registration gives.
        /// </summary>
        private static LibraryImpl Lib
        {
            get
            {
                return ObjectFactory.Instance.Resolve<LibraryImpl>();
            }
        }   

        /// <summary>
        /// Gets the all catalogs.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetAllCatalogs()
        {
            return Lib.GetAllCatalogs();
        }

        /// <summary>
        /// Given the supplied catalog name, call this
        /// function to retrieve categories in that
        /// catalog
        /// </summary>
        /// <param name="catalogName"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetCatalog(string catalogName)
        {
           return Lib.GetCatalog(catalogName);
         }

        /// <summary>
        /// Gets the root categories.
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="includeFullCategoryStructure">if set to <c>true</c> [include full category structure].</param>
        /// <returns></returns>
        public static XPathNodeIterator GetRootCategories(string catalogName, bool includeFullCategoryStructure)
        {
            // Overloads in this class always differ in parameter count. XSLT passes XPath values
            // that carry no .NET static types, so an extension call is matched by name and
            // argument count, and a second overload with the same count would be ambiguous. Give a
            // new variant a different name instead, as GetProductById, GetCategoryById and
            // GetPurchaseOrderByGuid do.
            return Lib.GetRootCategories(catalogName);
        }

        /// <summary>
        /// Get all root categories
        /// in the given catalog
        /// </summary>
        /// <param name="catalogName"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetRootCategories(string catalogName)
        {
            return Lib.GetRootCategories(catalogName);
        }

        /// <summary>
        /// Returns information about a 
        /// specified category, such as 
        /// which products are contained
        /// in that category
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="categoryName"></param>
        /// <param name="includeChildCategories">if set to <c>true</c> [include child categories].</param>
        /// <returns></returns>
        public static XPathNodeIterator GetCategory(string catalogName, string categoryName, bool includeChildCategories)
        {
            return Lib.GetCategory(catalogName, categoryName);
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="categoryName">Name of the category.</param>
        /// <returns></returns>
        public static XPathNodeIterator GetCategory(string catalogName, string categoryName)
        {
            // The two-argument form goes through the public three-argument overload with
            // includeChildCategories set to true. A template calling GetCategory(catalog,
            // category) therefore behaves as if it had asked for child categories.
            return GetCategory(catalogName, categoryName, true);
        }

        /// <summary>
        /// This takes the numeric product id, not a sku, so a sku string from a template cannot be
        /// passed here.
        /// </summary>
        public static XPathNodeIterator GetCategoriesForProduct(string catalogName, int productId)
        {
            return Lib.GetCategoriesForProduct(catalogName, productId);
        }


        /// <summary>
        /// Returns information about a
        /// specified category, such as
        /// which products are contained
        /// in that category
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="categoryId"></param>
        /// <param name="includeChildCategories">if set to <c>true</c> [include child categories].</param>
        /// <returns></returns>
        public static XPathNodeIterator GetCategoryById(string catalogName, int categoryId, bool includeChildCategories)
        {
            return Lib.GetCategoryById(categoryId, includeChildCategories);
        }

        public static XPathNodeIterator GetCategoryById(int categoryId)
        {
            return Lib.GetCategoryById(categoryId);
        }

        /// <summary>
        /// Get a single product
        /// using the sku supplied
        /// in the catalog specified
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="sku"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetProduct(string catalogName, string sku)
        {
            return Lib.GetProduct(catalogName, sku);
        }
        
        /// <summary>
        ///  Gets the product by its ID.
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="id">The id of the product. Note, that this is the ID and <b>not</b> the SKU</param>
        /// <returns></returns>
        public static XPathNodeIterator GetProductById(string catalogName, string id)
        {
            // The id arrives from the template as text. It must parse as a 32-bit integer before
            // the id-based lookup can be used, and it has its own function name because GetProduct
            // already takes two strings.
            int idResult = 0;
            // int.TryParse uses integer rules with the current culture. " 42" and "-7" parse,
            // while "42.0", "4e2", null, an empty string and anything above 2147483647 all fail.
            if (int.TryParse(id, out idResult))
            {
                // The parsed int selects the id overload on Lib. Handing over the raw string
                // instead would match the sku overload that GetProduct uses.
                return Lib.GetProduct(catalogName, idResult);
            }
            // Unparseable input throws rather than returning an empty node set. The exception
            // leaves the XSLT call, so the transform stops here instead of rendering an empty
            // product.
            throw new System.ArgumentException("Supplied product id is not an int. Please make sure you supply a value, which can be converted to an integer.");
        }

        /// <summary>
        /// Gets the products which are related
        /// to a particular product. Results can be
        /// limited to a particular type of 
        /// relation by using the "relationTypeName"
        /// attribute
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="sku"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetRelatedProducts(string catalogName, string sku)
        {
            // The two-argument form passes no relation type name, so no relation-type restriction
            // reaches the implementation.
            return Lib.GetRelatedProducts(catalogName, sku);
        }

        /// <summary>
        /// Gets the products which are related
        /// to a particular product. Results can be
        /// limited to a particular type of 
        /// relation by using the "relationTypeName"
        /// attribute
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="sku"></param>
        /// <param name="relationTypeName"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetRelatedProducts(string catalogName, string sku, string relationTypeName)
        {
            return Lib.GetRelatedProducts(catalogName, sku, relationTypeName);
        }

        /// <summary>
        /// Gets a nice friendly url for a 
        /// product with the given catalog name,
        /// category name and sku
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="sku">The sKU.</param>
        /// <returns></returns>
        public static string GetNiceUrlForProduct(string catalogName, string categoryName, string sku)
        {
            // All three arguments are strings, so a swapped order still compiles and is passed on
            // unnoticed. Keep the order catalog, category, sku.
            return Lib.GetNiceUrlForProduct(catalogName, categoryName, sku);
        }

        /// <summary>
        /// Gets the nice url for a product
        /// where the category name is not known
        /// </summary>
        /// <param name="catalogName"></param>
        /// <param name="sku"></param>
        /// <returns></returns>
        public static string GetNiceUrlForProduct(string catalogName, string sku)
        {
            return Lib.GetNiceUrlForProduct(catalogName,sku);
        }

        /// <summary>
        /// The category-less variant URL takes three strings, and the other takes four with the
        /// category between catalog and sku. Both mirror GetNiceUrlForProduct, and a shifted
        /// argument compiles silently.
        /// </summary>
        public static string GetNiceUrlForVariant(string catalogName, string sku, string variantSku)
        {
            return Lib.GetNiceUrlForVariant(catalogName, sku, variantSku);
        }

        public static string GetNiceUrlForVariant(string catalogName, string categoryName, string sku, string variantSku)
        {
            return Lib.GetNiceUrlForVariant(catalogName, categoryName, sku, variantSku);
        }

        /// <summary>
        /// Gets the nice url for
        /// a category with the given
        /// catalog name and category name
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="categoryName">Name of the category.</param>
        /// <returns></returns>
        public static string GetNiceUrlForCategory(string catalogName, string categoryName)
        {
            return Lib.GetNiceUrlForCategory(catalogName, categoryName);
        }

        /// <summary>
        /// Gets the nice url for
        /// a catalog with the given
        /// catalog name
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <returns></returns>
        public static string GetNiceUrlForCatalog(string catalogName)
        {
            return Lib.GetNiceUrlForCatalog(catalogName);
        }


        /// <summary>
        /// Gets the product reviews given the sku supplied.
        /// </summary>
        /// <param name="sku">The SKU.</param>
        /// <returns></returns>
        public static XPathNodeIterator GetProductReviews(string sku)
        {
            return Lib.GetProductReviews(sku);
        }

        /// <summary>
        /// Gets the product reviews given the sku supplied.
        /// </summary>
        /// <param name="sku">The SKU.</param>
        /// <param name="includeAllProductCatalogGroups">Toggles if all catalog groups should be included</param>
        /// <returns></returns>
        public static  XPathNodeIterator GetProductReviews(string sku, bool includeAllProductCatalogGroups)
        {
            return Lib.GetProductReviews(sku, includeAllProductCatalogGroups);
        }

        /// <summary>
        /// Gets the product review by its ID.
        /// </summary>
        /// <param name="productReviewId">The product review id.</param>
        /// <returns></returns>
        public static  XPathNodeIterator GetProductReview(int productReviewId)
        {
            return Lib.GetProductReview(productReviewId);
        }

        /// <summary>
        /// Adds a rating to the product using the rating supplied and the sku.
        /// </summary>
        /// <param name="sku">The SKU.</param>
        /// <param name="rating">The rating.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductRating(string sku, int rating)
        {
            // No customer id is passed here. Which customer the rating belongs to is decided by
            // the implementation; use the three-argument form to name one.
            return Lib.AddProductRating(sku, rating);
        }

        /// <summary>
        /// Adds a product rating.
        /// </summary>
        /// <param name="sku">The sku.</param>
        /// <param name="rating">The rating.</param>
        /// <param name="customerId">The customer id.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductRating(string sku, int rating, int customerId)
        {
            return Lib.AddProductRating(sku, rating, customerId);
        }


        /// <summary>
        /// Adds a product review.
        /// </summary>
        /// <param name="sku">The sku.</param>
        /// <param name="reviewHeadline">The review headline.</param>
        /// <param name="reviewText">The review text.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductReview(string sku, string reviewHeadline, string reviewText)
        {
            // The three-argument form carries no rating. In the four- and five-argument forms the
            // rating is an int in second place, ahead of the headline and text.
            return Lib.AddProductReview(sku, reviewHeadline, reviewText);
        }

        /// <summary>
        /// Adds a product review.
        /// </summary>
        /// <param name="sku">The sku.</param>
        /// <param name="rating">The rating.</param>
        /// <param name="reviewHeadline">The review headline.</param>
        /// <param name="reviewText">The review text.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductReview(string sku, int rating, string reviewHeadline, string reviewText)
        {
            return Lib.AddProductReview(sku, rating, reviewHeadline, reviewText);
        }

        /// <summary>
        /// Adds a product review.
        /// </summary>
        /// <param name="sku">The sku.</param>
        /// <param name="rating">The rating.</param>
        /// <param name="reviewHeadline">The review headline.</param>
        /// <param name="reviewText">The review text.</param>
        /// <param name="customerId">The customer id.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductReview(string sku, int rating, string reviewHeadline, string reviewText, int customerId)
        {
            return Lib.AddProductReview(sku, rating, reviewHeadline, reviewText, customerId);
        }


        /// <summary>
        /// Reports the product review as abuse.
        /// </summary>
        /// <param name="productReviewId">The product review id.</param>
        /// <returns></returns>
        public static XPathNodeIterator ReportProductReviewAsAbuse(int productReviewId)
        {
            return Lib.ReportProductReviewAsAbuse(productReviewId);
        }

        /// <summary>
        /// Adds a product review comment.
        /// </summary>
        /// <param name="productReviewId">The product review id.</param>
        /// <param name="comment">The comment.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductReviewCommentWithoutHelpfulness(int productReviewId, string comment)
        {
            // This has a separate name because AddProductReviewComment(int, string) would share
            // its argument count with AddProductReviewComment(int, bool), and XSLT cannot tell
            // those two apart.
            return Lib.AddProductReviewCommentWithoutHelpfulness(productReviewId, comment);
        }

        /// <summary>
        /// Adds a product review comment.
        /// </summary>
        /// <param name="productReviewId">The product review id.</param>
        /// <param name="helpful">if set to <c>true</c> [helpful].</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductReviewComment(int productReviewId, bool helpful)
        {
            // If a template passes a string for helpful, XPath's boolean() rule applies: any
            // non-empty string, "false" included, becomes true. Pass true() or false() instead.
            return Lib.AddProductReviewComment(productReviewId, helpful);
        }

        /// <summary>
        /// Adds a product review comment.
        /// </summary>
        /// <param name="productReviewId">The product review id.</param>
        /// <param name="helpful">if set to <c>true</c> [helpful].</param>
        /// <param name="commentText">The comment text.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductReviewComment(int productReviewId, bool helpful, string commentText)
        {
            return Lib.AddProductReviewComment(productReviewId, helpful, commentText);
        }

        /// <summary>
        /// Adds a product review comment.
        /// </summary>
        /// <param name="productReviewId">The product review id.</param>
        /// <param name="helpful">if set to <c>true</c> [helpful].</param>
        /// <param name="commentText">The comment text.</param>
        /// <param name="customerId">The customer id.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddProductReviewComment(int productReviewId, bool helpful, string commentText, int customerId)
        {
            return Lib.AddProductReviewComment(productReviewId, helpful, commentText, customerId);
        }

        /// <summary>
        /// Reports the product review comment as abuse.
        /// </summary>
        /// <param name="productReviewCommentId">The product review comment id.</param>
        /// <returns></returns>
        public static XPathNodeIterator ReportProductReviewCommentAsAbuse(int productReviewCommentId)
        {
            return Lib.ReportProductReviewCommentAsAbuse(productReviewCommentId);
        }


        /// <summary>
        /// Adds the voucher.
        /// </summary>
        /// <param name="voucherCode">The voucher code.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddVoucher(string voucherCode)
        {
            return Lib.AddVoucher(voucherCode);
        }


        /// <summary>
        /// Gets the targeted campaign items.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetTargetedCampaignItems()
        {
            return Lib.GetTargetedCampaignItems();
        }


        /// <summary>
        /// Determines whether the current
        /// customer has a basket
        /// </summary>
        /// <returns></returns>
        public static bool HasBasket()
        {
            return Lib.HasBasket();
        }

        /// <summary>
        /// Get's a reference to the basket
        /// for the current customer
        ///
        /// if the basket doesn't exist - one
        /// will be created
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetBasket()
        {
            return Lib.GetBasket();
        }

        /// <summary>
        /// Gets the basket.
        /// </summary>
        /// <param name="create"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetBasket(bool create)
        {
            return Lib.GetBasket(create);
        }

        /// <summary>
        /// Deletes the basket that the customer currently has
        /// and creates a new basket based on the supplied catalog
        /// </summary>
        /// <param name="catalogName"></param>
        /// <returns></returns> 
        public static XPathNodeIterator NewBasket(string catalogName)
        {
            return Lib.NewBasket(catalogName);
        }

        /// <summary>
        /// Gets a purchase order given the unique identifier
        /// supplied.
        /// </summary>
        /// <param name="orderNumber">The order number.</param>
        /// <returns></returns> 
        public static XPathNodeIterator GetPurchaseOrder(string orderNumber)
        {
            return Lib.GetPurchaseOrder(orderNumber);
        }


        /// <summary>
        /// Gets the purchase order.
        /// </summary>
        /// <param name="orderNumber">The order number.</param>
        /// <param name="validateForCurrentMember">if set to <c>true</c> [validate for current member].</param>
        /// <returns></returns>
        public static XPathNodeIterator GetPurchaseOrder(string orderNumber, bool validateForCurrentMember)
        {
            return Lib.GetPurchaseOrder(orderNumber, validateForCurrentMember);
        }

        /// <summary>
        /// Gets a purchase order given the unique identifier
        /// supplied.
        /// </summary>
        /// <param name="orderGuid">The order GUID.</param>
        /// <returns></returns>
        public static XPathNodeIterator GetPurchaseOrderByGuid(string orderGuid)
        {
            // This has its own name because a one-string GetPurchaseOrder overload already exists
            // and XSLT matches by argument count. The guid is passed on as text, unparsed.
            return Lib.GetPurchaseOrder(orderGuid);
        }


        /// <summary>
        /// Gets the purchase order by the GUID.
        /// </summary>
        /// <param name="orderGuid">The order GUID.</param>
        /// <param name="validateForCurrentMember">if set to <c>true</c> [validate for current member].</param>
        /// <returns></returns>
        public static XPathNodeIterator GetPurchaseOrderByGuid(string orderGuid, bool validateForCurrentMember)
        {
            return Lib.GetPurchaseOrder(orderGuid, validateForCurrentMember);
        }

        /// <summary>
        /// Gets a purchase order using PaymentReferenceId .
        /// </summary>
        /// <param name="paymentReferenceId">The payment ReferenceId</param>
        /// <returns></returns>
        public static XPathNodeIterator GetPurchaseOrderByPaymentReference(string paymentReferenceId)
        {
            return Lib.GetPurchaseOrderByPaymentReference(paymentReferenceId);
        }


        /// <summary>
        /// Adds the product to the current basket.
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="sku">The sku.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku)
        {
            // In every AddToBasket overload the quantity comes second and the sku third.
            // catalogName, sku and variantSku are all strings, so swapping any of them still
            // compiles.
            return Lib.AddToBasket(catalogName, quantity, sku);
        }

        /// <summary>
        /// Adds the product to the current basket
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="sku">The sku.</param>
        /// <param name="variantSku">The variant SKU.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku, string variantSku)
        {
            return Lib.AddToBasket(catalogName, quantity, sku, variantSku);
        }

        /// <summary>
        /// Adds to basket.
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="sku">The sku.</param>
        /// <param name="variantSku">The variant SKU.</param>
        /// <param name="addToExistingLineItem">It <c>true</c>, system will try to merge with existing lineitem.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku, string variantSku, bool addToExistingLineItem)
        {
            return Lib.AddToBasket(catalogName, quantity, sku, variantSku, addToExistingLineItem);
        }

        /// <summary>
        /// Gets the line item information for
        /// the specified line item on the 
        /// shopping basket - this is defined
        /// by the 1 based line item index number
        /// supplied
        /// </summary>
        /// <param name="lineItemIndex"></param>
        /// <param name="newQuantity"></param>
        /// <returns></returns>
        public static XPathNodeIterator UpdateLineItem(int lineItemIndex, int newQuantity)
        {
            // newQuantity is passed on as given. What zero or a negative value does is left to the
            // implementation.
            return Lib.UpdateLineItem(lineItemIndex, newQuantity);
        }

        /// <summary>
        /// Deletes the line item.
        /// </summary>
        /// <param name="lineItemIndex">Index of the line item.</param>
        public static void DeleteLineItem(int lineItemIndex)
        {
            // Unlike UpdateLineItem, this returns nothing to the template. Call GetBasket
            // afterwards to render the changed basket.
            Lib.DeleteLineItem(lineItemIndex);
        }

        /// <summary>
        /// Clears the basket.
        /// </summary>
        public static void ClearBasket()
        {
            Lib.ClearBasket();
        }


        /// <summary>
        /// Checks out the current basket -
        /// the basket will be converted into
        /// a purchase order
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator Checkout()
        {
            return Lib.Checkout();
        }


        /// <summary>
        /// Assigns the order number.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator AssignOrderNumber()
        {
            return Lib.AssignOrderNumber();
        }

        /// <summary>
        /// Assigns the order number.
        /// </summary>
        /// <param name="orderNumber">The order number.</param>
        /// <returns></returns>
        public static XPathNodeIterator AssignOrderNumber(string orderNumber)
        {
            return Lib.AssignOrderNumber(orderNumber);
        }

        /// <summary>
        /// Executes an pipeline for the order in the basket in "Open", and return the result.
        /// </summary>
        /// <param name="pipelineName">The ZenvaLix order pipeline name</param>
        /// <returns>The result of the pipeline as xml.</returns>
        public static XPathNodeIterator ExecuteOrderPipeline(string pipelineName)
        {
            return Lib.ExecuteOrderPipeline(pipelineName);
        }

        /// <summary>
        /// Force run the basket pipeline 
        /// </summary>
        /// <returns>The result of the basket pipeline as xml.</returns>
        public static XPathNodeIterator ExecuteBasketPipeline()
        {
            return Lib.ExecuteBasketPipeline();
        }

        /// <summary>
        /// Changes the status of the order
        /// </summary>
        /// <param name="orderNumber"></param>
        /// <param name="newStatus"></param>
        public static void ChangeOrderStatus(string orderNumber, string newStatus)
        {
            Lib.ChangeOrderStatus(orderNumber, newStatus);
        }

        /// <summary>
        /// Set a note the current purchase order, if there is one.
        /// </summary>
        /// <param name="note">Content of the note</param>
        /// <returns></returns>
        public static XPathNodeIterator SetPurchaseOrderNote(string note)
        {
            return Lib.SetPurchaseOrderNote(note);
        }


        /// <summary>
        /// Sets the order property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public static XPathNodeIterator SetOrderProperty(string key, string value)
        {
            // This form sets a property on the order. The three-argument form instead addresses
            // one line item by index. Keys and values are strings only, so other values must be
            // turned into text in the template.
            return Lib.SetOrderProperty(key, value);
        }


        /// <summary>
        /// Sets the order property.
        /// </summary>
        /// <param name="lineItemIndex">Index of the line item.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public static XPathNodeIterator SetOrderProperty(int lineItemIndex, string key, string value)
        {
            return Lib.SetOrderProperty(lineItemIndex, key, value);
        }


        /// <summary>
        /// Gets the countries.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetCountries()
        {
            return Lib.GetCountries();
        }

        /// <summary>
        /// Returns the list of shipping methods available
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetShippingMethods()
        {
            return Lib.GetShippingMethods();
        }


        /// <summary>
        /// Gets the shipping methods.
        /// </summary>
        /// <param name="shippingAddressName">Name of the shipping address.</param>
        /// <returns></returns>
        public static XPathNodeIterator GetShippingMethods(string shippingAddressName)
        {
            return Lib.GetShippingMethods(shippingAddressName);
        }

        /// <summary>
        /// Create a shipment
        /// </summary>
        /// <param name="shippingMethodId">The shipping method id.</param>
        /// <param name="shippingAddressName">Name of the shipping address.</param>
        /// <returns>An empty XML response. Return value used to support pipeline framework</returns>
        public static XPathNodeIterator CreateShipment(int shippingMethodId, string shippingAddressName)
        {
            // The two-argument form passes no overwrite flag. What happens when a matching
            // shipment already exists is left to the implementation's default.
            return Lib.CreateShipment(shippingMethodId, shippingAddressName);
        }

        /// <summary>
        /// Creates a shipment, this is a new shipment is create for the order determined by the shipping method and the shipping address name. <br />
        /// If such a shipment already exists, the flag "overwriteExisting" determines if this should be overwritten. If an existing shipment should be overwritten, the new shipment will be added with the same unique identifier as the old.
        /// </summary>
        /// <param name="shippingMethodId"></param>
        /// <param name="shippingAddressName"></param>
        /// <param name="overwriteExisting"></param>
        /// <returns>An empty XML response. Return value used to support pipeline framework</returns>
        public static XPathNodeIterator CreateShipment(int shippingMethodId, string shippingAddressName, bool overwriteExisting)
        {
            return Lib.CreateShipment(shippingMethodId, shippingAddressName, overwriteExisting);
        }

        /// <summary>
        /// Deletes the shipment.
        /// </summary>
        /// <param name="shipmentId">The shipment id.</param>
        public static void DeleteShipment(int shipmentId)
        {
            Lib.DeleteShipment(shipmentId);
        }

        /// <summary>
        /// Gets the payment methods.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetPaymentMethods()
        {
            return Lib.GetPaymentMethods();
        }

        /// <summary>
        /// Gets the payment methods.
        /// </summary>
        /// <param name="shippingAddressName">Name of the shipping address.</param>
        /// <returns></returns>
        public static XPathNodeIterator GetPaymentMethods(string shippingAddressName)
        {
            return Lib.GetPaymentMethods(shippingAddressName);
        }

        /// <summary>
        /// Create a payment on the current order
        /// </summary>
        /// <param name="paymentMethodId">The payment method id.</param>
        /// <returns>XML response. Return value used to support pipeline framework</returns>
        public static XPathNodeIterator CreatePayment(int paymentMethodId)
        {
            return Lib.CreatePayment(paymentMethodId);
        }

        /// <summary>
        /// Create a payment on the current order
        /// </summary>
        /// <param name="paymentMethodId">The payment method id.</param>
        /// <param name="amount">The amount.</param>
        /// <returns>XML response. Return value used to support pipeline framework</returns>
        public static XPathNodeIterator CreatePayment(int paymentMethodId, decimal amount)
        {
            return Lib.CreatePayment(paymentMethodId, amount);
        }


        /// <summary>
        /// Creates payment on the current order.
        /// If a payment already exists, the exited entities will be used and depending on the flag sendToServiceProvider and overwriteExisting, new payment will be sent.
        /// </summary>
        /// <param name="paymentMethodId">The payment method id.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="requestPayment">if set to <c>true</c> [request payment].</param>
        /// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
        /// <returns>An empty XML response. Return value used to support pipeline framework</returns>
        public static XPathNodeIterator CreatePayment(int paymentMethodId, decimal amount, bool requestPayment, bool overwriteExisting)
        {
            return Lib.CreatePayment(paymentMethodId, amount, requestPayment, overwriteExisting);
        }

        /// <summary>
        /// Requests the payment.
        /// </summary>
        /// <param name="paymentId">The payment id.</param>
        /// <returns>XML response. Return value used to support pipeline framework</returns>
        public static XPathNodeIterator RequestPayment(int paymentId)
        {
            return Lib.RequestPayment(paymentId);
        }

        /// <summary>
        /// Requests all payments.
        /// </summary>
        /// <returns>XML response. Return value used to support pipeline framework</returns>
        public static XPathNodeIterator RequestPayments()
        {
            return Lib.RequestPayments();
        }

        /// <summary>
        /// Renders the payment form using the current basket.
        /// </summary>
        /// <param name="paymentIdentifier">The payment identifier.</param>
        /// <returns></returns>
        public static string RenderPaymentForm(string paymentIdentifier)
        {
            // The form comes back as a string, not a node set. If it holds markup, xsl:value-of
            // escapes it unless disable-output-escaping is set.
            return Lib.RenderPaymentForm(paymentIdentifier);
        }

        #region Customer Relation Information

        /// <summary>
        /// Edits the customer.
        /// </summary>
        /// <param name="firstName">The first name.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="mobilePhoneNumber">The mobile phone number.</param>
        /// <returns></returns>
        public static XPathNodeIterator EditCustomer(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber)
        {
            return Lib.EditCustomer(firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber);
        }

        /// <summary>
        /// Edits the billing information.
        /// </summary>
        /// <param name="firstName">The first name.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="mobilePhoneNumber">The mobile phone number.</param>
        /// <param name="company">The company.</param>
        /// <param name="line1">The line1.</param>
        /// <param name="line2">The line2.</param>
        /// <param name="postalCode">The postal code.</param>
        /// <param name="city">The city.</param>
        /// <param name="state">The state.</param>
        /// <param name="attention">The attention.</param>
        /// <param name="countryId">The country id.</param>
        /// <returns></returns>
        public static XPathNodeIterator EditBillingInformation(string firstName, string lastName,
                                             string emailAddress,
                                             string phoneNumber, string mobilePhoneNumber,
                                             string company, string line1, string line2, string postalCode,
                                             string city, string state, string attention, int countryId)
        {
            // These are thirteen positional arguments: twelve strings and then the int countryId.
            // A shifted string compiles and is stored in the wrong field, so keep template calls
            // in step with this list.
            return Lib.EditBillingInformation(firstName, lastName, emailAddress,
                phoneNumber, mobilePhoneNumber,
                company, line1, line2, postalCode,
                city, state, attention, countryId);
        }

        /// <summary>
        /// Edits the shipping information.
        /// </summary>
        /// <param name="addressName">Name of the address.</param>
        /// <param name="firstName">The first name.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="mobilePhoneNumber">The mobile phone number.</param>
        /// <param name="company">The company.</param>
        /// <param name="line1">The line1.</param>
        /// <param name="line2">The line2.</param>
        /// <param name="postalCode">The postal code.</param>
        /// <param name="city">The city.</param>
        /// <param name="state">The state.</param>
        /// <param name="attention">The attention.</param>
        /// <param name="countryId">The country id.</param>
        /// <returns></returns>
        public static XPathNodeIterator EditShipmentInformation(string addressName, string firstName, string lastName,
                                              string emailAddress,
                                              string phoneNumber, string mobilePhoneNumber,
                                              string company, string line1, string line2,
                                              string postalCode, string city, string state, string attention,
                                              int countryId)
        {
            // This takes the same fields as EditBillingInformation with addressName added in
            // front, fourteen arguments in all. The same order rule applies.
            return Lib.EditShipmentInformation(addressName, firstName, lastName, emailAddress,
                phoneNumber, mobilePhoneNumber, company, line1, line2,
                postalCode, city, state, attention, countryId);
        }


        /// <summary>
        /// Edits the customer address.
        /// </summary>
        /// <param name="addressName">Name of the address.</param>
        /// <param name="firstName">The first name.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="mobilePhoneNumber">The mobile phone number.</param>
        /// <param name="company">The company.</param>
        /// <param name="line1">The line1.</param>
        /// <param name="line2">The line2.</param>
        /// <param name="postalCode">The postal code.</param>
        /// <param name="city">The city.</param>
        /// <param name="state">The state.</param>
        /// <param name="attention">The attention.</param>
        /// <param name="countryId">The country id.</param>
        /// <returns></returns>
        public static XPathNodeIterator EditCustomerAddress(string addressName, string firstName, string lastName,
                                              string emailAddress,
                                              string phoneNumber, string mobilePhoneNumber,
                                              string company, string line1, string line2,
                                              string postalCode, string city, string state, string attention,
                                              int countryId)
        {
            // This uses the same fourteen-argument layout as EditShipmentInformation, with
            // addressName first and countryId last.
            return Lib.EditCustomerAddress(addressName, firstName, lastName, emailAddress,
                phoneNumber, mobilePhoneNumber, company, line1, line2,
                postalCode, city, state, attention, countryId);
        }


        /// <summary>
        /// Edits the order address.
        /// </summary>
        /// <param name="addressName">Name of the address.</param>
        /// <param name="firstName">The first name.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="mobilePhoneNumber">The mobile phone number.</param>
        /// <param name="company">The company.</param>
        /// <param name="line1">The line1.</param>
        /// <param name="line2">The line2.</param>
        /// <param name="postalCode">The postal code.</param>
        /// <param name="city">The city.</param>
        /// <param name="state">The state.</param>
        /// <param name="attention">The attention.</param>
        /// <param name="countryId">The country id.</param>
        /// <returns></returns>
        public static XPathNodeIterator EditOrderAddress(string addressName, string firstName, string lastName,
                                              string emailAddress,
                                              string phoneNumber, string mobilePhoneNumber,
                                              string company, string line1, string line2,
                                              string postalCode, string city, string state, string attention,
                                              int countryId)
        {
            // This uses the same fourteen-argument layout as EditShipmentInformation, with
            // addressName first and countryId last.
            return Lib.EditOrderAddress(addressName, firstName, lastName, emailAddress,
                phoneNumber, mobilePhoneNumber, company, line1, line2,
                postalCode, city, state, attention, countryId);
        }


        /// <summary>
        /// Gets the current customer.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetCurrentCustomer()
        {
            return Lib.GetCurrentCustomer();
        }

        #endregion

        /// <summary>
        /// Gets the member order history.
        /// </summary>
        /// <returns>Order history for current customer.</returns>
        public static XPathNodeIterator GetMemberOrderHistory()
        {
            return Lib.GetMemberOrderHistory();
        }

        /// <summary>
        /// Gets the member order history.
        /// </summary>
        /// <param name="statusName">Name of the status.</param>
        /// <returns>Order history for current customer.</returns>
        public static XPathNodeIterator GetMemberOrderHistory(string statusName)
        {
            // This goes through the public two-argument overload with allCatalogGroups set to
            // false.
            return GetMemberOrderHistory(statusName, false);
        }

        /// <summary>
        /// Gets the member order history.
        /// </summary>
        /// <param name="statusName">Name of the status.</param>
        /// <param name="allCatalogGroups">if set to <c>true</c> [all catalog groups].</param>
        /// <returns>Order history for current customer.</returns>
        public static XPathNodeIterator GetMemberOrderHistory(string statusName, bool allCatalogGroups)
        {
            return Lib.GetMemberOrderHistory(statusName, allCatalogGroups);
        }

        /// <summary>
        /// Sends your email.
        /// </summary>
        /// <param name="emailTypeName"></param>
        /// <param name="orderNumber">The order number.</param>
        public static XPathNodeIterator SendEmail(string emailTypeName, string orderNumber)
        {
            // The two-argument form takes emailTypeName first. The three-argument form puts the
            // recipient address first, which moves emailTypeName to second place. All are strings,
            // so a mix-up compiles.
            return Lib.SendEmail(emailTypeName, orderNumber);
        }

        /// <summary>
        /// Sends your email.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="emailTypeName">Name of the email type.</param>
        /// <param name="orderNumber">The order number.</param>
        public static XPathNodeIterator SendEmail(string emailAddress, string emailTypeName, string orderNumber)
        {
            return Lib.SendEmail(emailAddress, emailTypeName, orderNumber);
        }

        /// <summary>
        /// Formats the currency.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <returns></returns>
        public static string FormatCurrency(string amount)
        {
            // The amount is passed on as a string and is not parsed here. With no culture code,
            // the culture used is the implementation's choice.
            return Lib.FormatCurrency(amount);
        }

        /// <summary>
        /// Formats the currency.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <param name="cultureCode">The culture code.</param>
        /// <returns></returns>
        public static string FormatCurrency(string amount, string cultureCode)
        {
            return Lib.FormatCurrency(amount, cultureCode);
        }
    }
}
