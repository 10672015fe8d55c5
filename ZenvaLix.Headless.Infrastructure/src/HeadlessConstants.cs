/*
 * Holds shared constant values grouped by area in nested static classes: user-facing error
 * messages for baskets, order lines, orders, payment methods, price groups, products and input
 * validation, plus token claim names, OAuth grant types, HTTP authorization schemes, a permission
 * scope and custom transaction property names. Nothing here holds state or runs logic, so the
 * values only matter where other code compares or returns them.
 */
namespace ZenvaLix.Headless.Infrastructure
{
    public static class HeadlessConstants
    {
        /// <summary>
        /// Because this is const, its value is compiled into any calling assembly, so a change
        /// takes effect there only after that assembly is rebuilt.
        /// </summary>
        public const int PAGING_MAX_ITEMS = 250;

        /// <summary>
        /// Message strings, not keys, so rewording one changes the text that callers return.
        /// </summary>
        public static class Baskets
        {
            public const string INVALID_BASKET_ID = "Basket id cannot be empty.";
            public const string INVALID_BASKET_TO_STORE = "Basket does not belong to this store.";
            public const string NONEXISTENT_BASKET = "Basket does not exist.";
            public const string NONEXISTENT_BASKET_ORDERLINE = "Orderline does not exist for this basket.";
            public const string NONEXISTENT_BASKET_PROPERTY = "Property does not exist for this basket.";
            public const string NONEXISTENT_PROMOTION_CODE = "Promotion code does not exist";
            public const string PRICE_GROUP_TO_BASKET_CURRENCY_MISMATCH = "Current basket's currency is different from the selected price group's currency.";
        }

        /// <summary>
        /// Claim names that are looked up in a token, so they must match the issued claim names
        /// character for character.
        /// </summary>
        public static class ClaimTypes
        {
             public const string CLIENT_ID = "clientId";
             public const string LEGACY_STORE_ID = "legacyStoreId";
             public const string SCOPE = "scope";
        }

        /// <summary>
        /// Standard OAuth 2.0 grant_type parameter values, which must stay spelled exactly as the
        /// protocol defines them.
        /// </summary>
        public static class GrantTypes
        {
             public const string AUTHORIZATION_CODE = "authorization_code";
             public const string REFRESH_TOKEN = "refresh_token";
        }

        public static class OrderLines
        {
             public const string NONEXISTENT_ORDER_LINE = "OrderLine does not exist";
             public const string NONEXISTENT_ORDERLINE_PROPERTY = "Orderline does not have this property";
             /// <summary>
             /// The text names the three fields an order line update may change: quantity, price
             /// and VAT rate.
             /// </summary>
             public const string ONLY_QUANTITY_PRICE_OR_VATRATE_IS_SUPPORTED = "Only quantity, price and vatrate is supported";
             public const string QUANTITY_VALIDATION = "Quantity must be a number greater than 0";
        }
       
        public static class Orders
        {
             public const string MISSING_BILLING_ADDRESS = "Billing address is missing from the Order.";
             public const string NONEXISTENT_ORDER = "Order does not exist.";
        }

        public static class PaymentMethods
        {
            public const string INVALID_PAYMENT_METHOD_ID = "Payment method id cannot be empty.";
            public const string INVALID_PAYMENT_METHOD_TO_STORE = "Payment method does not belong to this store.";
            public const string NONEXISTENT_PAYMENT_METHOD = "Payment method does not exist.";
        }

        public static class PriceGroups
        {
            /// <summary>
            /// Both price group constants hold the same text, so the message alone cannot show
            /// which of the two checks failed.
            /// </summary>
            public const string INVALID_PRICE_GROUP_ID = "PriceGroup does not exist.";
            public const string NONEXISTENT_PRICE_GROUP = "PriceGroup does not exist.";
        }

        public static class Products
        {
            public const string NONEXISTENT_PRODUCT = "Product does not exist.";
        }

        public static class Scopes
        {
             /// <summary>
             /// Scope string in a resource:qualifier:action form, compared as one whole value
             /// rather than split into parts.
             /// </summary>
             public const string SCOPE_TRANSACTION_CUSTOM_PRICE = "transactions:custom:price";
        }

        public static class TokenTypes
        {
            /// <summary>
            /// HTTP Authorization header scheme names, the word that comes before the credentials
            /// in that header.
            /// </summary>
            public const string BASIC_SCHEME = "Basic";
            public const string BEARER_SCHEME = "Bearer";
        }

        public static class TransactionScopeCustomProperties
        {
            /// <summary>
            /// Property names used when a transaction sets its own price or VAT rate.
            /// </summary>
            public const string PRICE = "Price";
            public const string VATRATE = "VatRate";
        }

        public static class Validations
        {
            /// <summary>
            /// Generic message for a failed processing pipeline, as opposed to the specific input
            /// checks below.
            /// </summary>
            public const string ERROR_IN_PIPELINE = "Execution of the pipeline failed.";
            public const string INVALID_CULTURE_CODE = "CultureCode is invalid.";
            public const string INVALID_CULTURE_CODE_EMPTY = "CultureCode cannot be null or empty.";
            public const string INVALID_INPUT_REQUEST = "The request cannot be empty.";
            public const string INVALID_PAGING_TOKEN = "Not a valid paging token";
            public const string INVALID_QUANTITY = "Quantity should be greater than zero.";
            public const string INVALID_SKU = "SKU cannot be null or empty.";
            public const string NONEXISTENT_COUNTRY = "Country does not exist.";
            public const string NONEXISTENT_CURRENCY = "Currency does not exist.";
            public const string NONEXISTENT_PRODUCT_CATALOG = "Product catalog does not exist.";
            public const string NONEXISTENT_SHIPPING_METHOD = "Shipping method does not exist.";
            public const string NONEXISTENT_SHIPPING_METHOD_PRICE = "Shipping method price does not exist.";
            public const string NONEXISTENT_STORE = "Store does not exist.";
        }
    }
}
