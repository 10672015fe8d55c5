using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;
using ZenvaLix.Transactions;

namespace ZenvaLix.Api
{
    /// <summary>
    /// Static facade for basket, order, address, shipping, payment and checkout operations; every
    /// member delegates to TransactionLibraryInternal.
    /// </summary>
    public static class TransactionLibrary
    {
        private static TransactionLibraryInternal TransactionLibraryInternal
        {
            // Resolved from ObjectFactory on every access, so no instance is held between calls.
            get { return ObjectFactory.Instance.Resolve<TransactionLibraryInternal>(); }
        }

        #region Add To Basket
        /// <summary>
        /// Adds the product of a given quantity to the basket and executes basket pipeline.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <param name="sku">The sku.</param>
        /// <param name="variantSku">The variant sku.</param>
        /// <param name="unitPrice">The unit price.</param>
        /// <param name="priceGroup">The price group. Pass null to use the current price group, which by default is the default currency.</param>
        /// <param name="addToExistingLine">Should we re-use an existing orderline based on matching sku's and custom properties?</param>
        /// <param name="executeBasketPipeline">Should we execute the basket pipeline (will primarily calculate prices and totals).</param>
        /// <param name="properties">Custom properties in addition to quantity, unit price, product guid and product name?</param>
        /// <returns></returns>
        public static OrderLine AddToBasket(int quantity, string sku, string variantSku = null, decimal? unitPrice = null, PriceGroup priceGroup = null, bool addToExistingLine = true, bool executeBasketPipeline = true, IDictionary<string, object> properties = null)
        {
            // All optional arguments pass through unchanged. A null priceGroup means the current
            // price group, and a null unitPrice is passed on as null for the resolved instance to
            // handle.
            return TransactionLibraryInternal.AddToBasket(quantity, sku, variantSku, unitPrice, priceGroup, addToExistingLine, executeBasketPipeline, properties);
        }

        /// <summary>
        /// Executes the basket pipeline, which calculates prices, taxes etc. for the basket.
        /// </summary>
        public static void ExecuteBasketPipeline()
        {
            // Recalculates prices and totals. Call it after changes made with
            // executeBasketPipeline set to false so totals do not stay stale.
            TransactionLibraryInternal.ExecuteBasketPipeline();        
        }
        #endregion

        #region Order ops

        /// <summary>
        /// Gets the basket for the current user sessions. The basket is defined in Runtime.Basket.Current.
        /// <param name="create">If true - if basket is not found, it will be created.</param>
        /// </summary>
        /// <returns></returns>
        public static Basket GetBasket(bool create = false)
        {
            // With create false this may return null when the session has no basket.
            return TransactionLibraryInternal.GetBasket(create: create);
        }

        /// <summary>
        /// Gets the purchase order based on the guid.
        /// </summary>
        /// <param name="orderGuid">The order guid.</param>
        /// <returns></returns>
        public static PurchaseOrder GetPurchaseOrder(Guid orderGuid)
        {
            // The guid is passed as a string to the same lookup used for order numbers; the false
            // flag is passed in both overloads.
            return TransactionLibraryInternal.GetPurchaseOrder(orderGuid.ToString(), false);
        }

		/// <summary>
		/// Gets the purchase order based on the order number.
		/// </summary>
		/// <param name="orderNumber">Order number to find purchase order by.</param>
		/// <returns>Found purchase order.</returns>
		public static PurchaseOrder GetPurchaseOrder(string orderNumber)
		{
			// Looks the order up by order number through the same internal call as the guid
			// overload.
			return TransactionLibraryInternal.GetPurchaseOrder(orderNumber, false);
		}

        /// <summary>
        /// Returns true if the user has a basket.
        /// </summary>
        /// <returns></returns>
        public static bool HasBasket()
        {
            // Use this to check for a basket without creating one, unlike GetBasket(true).
            return TransactionLibraryInternal.HasBasket();
        }

        /// <summary>
        /// Clears the items from the basket.
        /// </summary>
        public static void ClearBasket()
        {
            // Clears the basket's items, not the basket itself.
            TransactionLibraryInternal.ClearBasket();
        }

        
        /// <summary>
        /// Find the order line by orderlineid and update the quantity
        /// </summary>
        /// <param name="orderLineId"></param>
        /// <param name="newQuantity"></param>
        public static void UpdateLineItem(int orderLineId, int newQuantity)
        {
            // Targets a single order line by its integer id, not by sku; the new quantity is
            // passed on unchecked.
            TransactionLibraryInternal.UpdateLineItemByOrderLineId(orderLineId, newQuantity);
        }

        #endregion

        #region Countries
        // Fetching countries for billing and shipping form

        /// <summary>
        /// Gets a list of countries.
        /// </summary>
        /// <returns></returns>
        public static ICollection<Country> GetCountries()
        {
            // Countries offered on billing and shipping forms.
            return TransactionLibraryInternal.GetCountries();
        }
        #endregion

        #region Billing Info

        /// <summary>
        /// Gets the billing information.
        /// </summary>
        /// <returns></returns>
        public static OrderAddress GetBillingInformation()
        {
            // Returns the billing address of the current basket.
            return TransactionLibraryInternal.GetBillingInformation();
        }

        /// <summary>
        /// Edits the billing information.
        /// </summary>
        public static void EditBillingInformation(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            // All address fields are passed in one call; countryId must identify an existing
            // country.
            TransactionLibraryInternal.EditBillingInformation(firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2, postalCode, city, state, attention, countryId);
        }
        #endregion

        #region Shipping info
        /// <summary>
        /// Gets the shipment information. This method will create default shipping address given by 
        /// Constants.DefaultShipmentAddressName if no address exists.
        /// </summary>
        /// <param name="addressName">Name of the address. If no name is specified Constants.DefaultShipmentAddressName is used.</param>
        /// <returns></returns>
        [Obsolete("Use GetShippingInformation() instead.")]
        public static OrderAddress GetShipmentInformation(string addressName = null)
        {
            // Kept only so older callers still compile; it forwards to GetShippingInformation.
            return GetShippingInformation(addressName);
        }

        /// <summary>
        /// Gets the shipment information. This method will create default shipping address given by 
        /// Constants.DefaultShipmentAddressName if no address exists.
        /// </summary>
        /// <param name="addressName">Name of the address. If no name is specified Constants.DefaultShipmentAddressName is used.</param>
        /// <returns></returns>
        public static OrderAddress GetShippingInformation(string addressName = null)
        {
            // A null addressName is passed through unchanged; the default name is applied by the
            // resolved instance.
            return TransactionLibraryInternal.GetShippingInformation(addressName);
        }

        /// <summary>
        /// Obsolete alias that forwards every argument to EditShippingInformation.
        /// </summary>
        [Obsolete("Use EditShippingInformation instead.")]
        public static void EditShipmentInformation(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            // Arguments are forwarded in the same order; keep the two signatures identical.
            EditShippingInformation(firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2, postalCode, city, state, attention, countryId);
        }

        /// <summary>
        /// Edits the (default) shipping information.
        /// </summary>
        public static void EditShippingInformation(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            // Always edits the address named Constants.DefaultShipmentAddressName; other named
            // addresses cannot be edited through this method.
            TransactionLibraryInternal.EditShipmentInformation(Constants.DefaultShipmentAddressName, firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2, postalCode, city, state, attention, countryId);
        }
        #endregion

        #region Shipping

        /// <summary>
        /// Gets the shipping method attached to shipping info with given address name.
        /// </summary>
        /// <param name="addressName">The name of shipping method's info. Uses Constants.DefaultShipmentAddressName if left null.</param>
        /// <returns></returns>
        public static ShippingMethod GetShippingMethod(string addressName = null)
        {
            // A null addressName is passed through, and the resolved instance falls back to the
            // default shipment address.
            return TransactionLibraryInternal.GetShippingMethod(addressName);
        }

        /// <summary>
        /// Gets the shipping methods for the given country. Defaults to using the country of the shipping address.
        /// </summary>
        /// <param name="country">The country.</param>
        /// <returns></returns>
        public static ICollection<ShippingMethod> GetShippingMethods(Country country = null)
        {
            // A null country is passed through, so the shipping address country is used.
            return TransactionLibraryInternal.GetShippingMethods(country);
        }

        /// <summary>
        /// Creates the shipment. Defaults to create or overwrite OrderAddress with name ""Shipment".
        /// </summary>
        /// <param name="shippingMethodId">The shipping method id.</param>
        /// <param name="addressName">The address name.</param>
        /// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
        public static void CreateShipment(int shippingMethodId, string addressName = null, bool overwriteExisting = false)
        {
            // The null default for addressName is resolved here, unlike GetShippingMethod, where
            // null is forwarded.
            TransactionLibraryInternal.CreateShipment(shippingMethodId, addressName ?? Constants.DefaultShipmentAddressName, overwriteExisting);
        }

        #endregion

        #region Payment

        /// <summary>
        /// Gets the payment methods for the given country. Default to using country set from BillingAddress.
        /// </summary>
        /// <param name="country">The country.</param>
        /// <returns></returns>
        public static ICollection<PaymentMethod> GetPaymentMethods(Country country = null)
        {
            // A null country means the billing address country is used.
            return TransactionLibraryInternal.GetPaymentMethods(country);
        }

        /// <summary>
        /// Creates a payment record in the database using the amount passed in. Default settings will overrite
        /// existing payment records.
        /// </summary>
        /// <param name="paymentMethodId">The payment method id.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="requestPayment">Should a request for payment happend as part of creating the request.</param>
        /// <param name="overwriteExisting">Should existing payment record be overwritten.</param>
        /// <returns>The record that was created in the database.</returns>
        public static Payment CreatePayment(int paymentMethodId, decimal amount = -1, bool requestPayment = true, bool overwriteExisting = true)
        {
            // An amount of -1 is a sentinel default that is forwarded unchanged. By default the
            // payment is also requested and any existing payment is overwritten.
            return TransactionLibraryInternal.CreatePayment(paymentMethodId, amount, requestPayment, overwriteExisting);
        }

        /// <summary>
        /// Requests the payments.
        /// </summary>
        [Obsolete("Use TransactionLibrary.GetPaymentPageUrl(payment) and do a redirect manually with the return value.")]
        public static void RequestPayments()
        {
            // Obsolete; prefer GetPaymentPageUrl and redirect manually.
            TransactionLibraryInternal.RequestPayments();
        }

        /// <summary>
        /// Gets the payment page url. Notice that it will clear the basket and start a checkout. Notice that it turns the order into a PurchaseOrder.
        /// </summary>
        /// <returns>The url to redirect the user to.</returns>
        public static string GetPaymentPageUrl(Payment payment)
        {
            // Side effects: clears the basket and turns the order into a PurchaseOrder, so call it
            // only when the user is about to be redirected.
            return TransactionLibraryInternal.GetPaymentPageUrl(payment);
        }

        /// <summary>
        /// Requests a single payment by its id.
        /// </summary>
        public static void RequestPayment(int paymentId)
        {
            // Delegates directly; the id is not checked here.
            TransactionLibraryInternal.RequestPayment(paymentId);
        }
        #endregion

        #region Checkout

        /// <summary>
        /// Converts the Basket to PurchaseOrder
        /// </summary>
        public static void Checkout()
        {
            // Converts the current basket into a PurchaseOrder.
            TransactionLibraryInternal.Checkout();
        }
        #endregion

        /// <summary>
        /// Formats the amount string based on the current store culture.
        /// </summary>
        /// <param name="amount">The amount string to format.</param>
        /// <returns>A string with the formatted amount.</returns>
        public static string FormatCurrency(string amount)
        {
            // Formats with the current store culture; the amount stays a string and is passed
            // through as is.
            return TransactionLibraryInternal.FormatCurrency(amount);
        }

        /// <summary>
        /// Formats the amount string to the specified culture.
        /// </summary>
        /// <param name="amount">The amount string to format.</param>
        /// <param name="cultureCode">The culture code of the culture to use in formatting.</param>
        /// <returns>A string with the formatted amount.</returns>
        public static string FormatCurrency(string amount, string cultureCode)
        {
            return TransactionLibraryInternal.FormatCurrency(amount, cultureCode);
        }

        /// <summary>
        /// Formats the amount (decimal) based on the current store culture.
        /// </summary>
        /// <param name="amount">The amount to format.</param>
        /// <returns>A string with the formatted amount.</returns>
        public static string FormatCurrency(decimal? amount)
        {
            // Takes a nullable amount; how null is formatted is decided by the resolved instance.
            return TransactionLibraryInternal.FormatCurrency(amount);
        }

        /// <summary>
        /// Formats the amount (decimal) to the specified culture.
        /// </summary>
        /// <param name="amount">The amount to format.</param>
        /// <param name="cultureCode">The culture code of the culture to use in formatting.</param>
        /// <returns>A string with the formatted amount.</returns>
        public static string FormatCurrency(decimal? amount, string cultureCode)
        {
            return TransactionLibraryInternal.FormatCurrency(amount, cultureCode);
        }

        /// <summary>
        /// Formats the amount (decimal) based on the current store culture.
        /// </summary>
        /// <param name="amount">The amount to format.</param>
        /// <returns>A string with the formatted amount.</returns>
        public static string FormatCurrency(decimal amount)
        {
            // Overload for non-nullable decimals, so callers do not have to box them to decimal?.
            return TransactionLibraryInternal.FormatCurrency(amount);
        }

        /// <summary>
        /// Formats the amount (decimal) to the specified culture.
        /// </summary>
        /// <param name="amount">The amount to format.</param>
        /// <param name="cultureCode">The culture code of the culture to use in formatting.</param>
        /// <returns>A string with the formatted amount.</returns>
        public static string FormatCurrency(decimal amount, string cultureCode)
        {
            return TransactionLibraryInternal.FormatCurrency(amount, cultureCode);
        }

    }
}
