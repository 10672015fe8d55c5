namespace ZenvaLix
{
    /// <summary>
    /// These values are matched as exact strings elsewhere, so changing one breaks any stored or
    /// configured reference to the old text.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Separates parts within one product target SKU entry. It must differ from the set
        /// splitter below, or the two levels of splitting cannot be told apart.
        /// </summary>
        public const char ProductTargetSkuSplitter = '|';
        /// <summary>
        /// Separates entries in a set of SKU targets. Each entry can then be split again on the '|'
        /// splitter.
        /// </summary>
        public const char ProductTargetSkuSetSplitter = ';';

        /// <summary>
        /// Default shipment address name.
        /// </summary>
        public static readonly string DefaultShipmentAddressName = "Shipment";

        /// <summary>
        /// Name of a transaction property, kept with its leading underscore.
        /// </summary>
        public static class Transactions
        {
            /// <summary>
            /// The leading underscore is part of the key, so lookups must use this constant
            /// exactly.
            /// </summary>
            public static readonly string HasCustomPrice = "_hasCustomPrice";
        }

        /// <summary>
        /// Holds the search culture name that means no specific language.
        /// </summary>
        public static class Search
        {
            /// <summary>
            /// The invariant.
            /// </summary>
            public static readonly string InvariantCulture = "invariant";
        }

        /// <summary>
        /// Event names for the activity feed. Producers and consumers must use the same camel-cased
        /// text.
        /// </summary>
        public static class Feed
        {
            /// <summary>
            /// The order placed.
            /// </summary>
            public static readonly string OrderPlaced = "orderPlaced";
            /// <summary>
            /// Like the other feed names, this is compared as exact text, so casing matters.
            /// </summary>
            public static readonly string NewCustomer = "newCustomer";
            public static readonly string ReturningCustomer = "returningCustomer";
            public static readonly string CustomerIsCheckingOut = "customerIsCheckingOut";
            public static readonly string CampaignTriggered = "campaignTriggered";
        }

        /// <summary>
        /// Identifiers that tie definition records to their types. They must match the data already
        /// stored.
        /// </summary>
        public static class Definitions
        {
            /// <summary>
            /// The payment method definition type id.
            /// </summary>
            public static readonly int PaymentMethodDefinitionTypeId = 4;

            /// <summary>
            /// Holds the base definition GUID for data types.
            /// </summary>
            public static class DataType
            {
                /// <summary>
                /// Kept as text rather than a Guid so it can stay a compile-time constant. Callers
                /// parse or compare it as a string.
                /// </summary>
                public const string BaseDefinitionGuid = "28877FD4-A790-47A5-9D85-8A08BB8C46FC";
            }

            /// <summary>
            ///     Defines the types of definitions which are available.
            /// </summary>
            public static class DefinitionTypes
            {
                /// <summary>
                /// The product catalog group.
                /// </summary>
                public const string ProductCatalogGroup = "Product Catalog Groups";

                /// <summary>
                /// The product catalog.
                /// </summary>
                public const string ProductCatalog = "Product Catalogs";

                /// <summary>
                /// The category.
                /// </summary>
                public const string Category = "Category Definitions";

                /// <summary>
                /// The campaign item.
                /// </summary>
                public const string CampaignItem = "Campaign Item Definitions";

                /// <summary>
                /// The payment method.
                /// </summary>
                public const string PaymentMethod = "PaymentMethod Definitions";

                /// <summary>
                /// The data type.
                /// </summary>
                public const string DataType = "Data Types";
            }

            /// <summary>
            /// Holds the base definition GUID for product catalog groups.
            /// </summary>
            public static class ProductCatalogGroup
            {
                /// <summary>
                /// A fixed GUID string, kept separate from the data type base GUID above.
                /// </summary>
                public const string BaseDefinitionGuid = "36EE1BBB-251A-4F84-8446-099D8A757E70";
            }
        }

        /// <summary>
        /// Cache region names. Data cached under one name is only found again by the same name.
        /// </summary>
        public static class Cache
        {
            /// <summary>
            /// Each region is a separate key space, so items that share a key in different regions
            /// do not collide.
            /// </summary>
            public static class Regions
            {
                /// <summary>
                /// The catalog foundation.
                /// </summary>
                public static readonly string CatalogFoundation = "CatalogFoundation";

                /// <summary>
                /// The marketing foundation.
                /// </summary>
                public static readonly string MarketingFoundation = "MarketingFoundation";

                /// <summary>
                /// The transaction foundation.
                /// </summary>
                public static readonly string TransactionFoundation = "TransactionFoundation";

                /// <summary>
                /// The security foundation.
                /// </summary>
                public static readonly string SecurityFoundation = "SecurityFoundation";

                /// <summary>
                /// Region for back-office data, kept apart from the foundation regions.
                /// </summary>
                public static readonly string Backend = "Backend";
            }
        }

        /// <summary>
        /// Fixed names for back-office icons, pages and sections.
        /// </summary>
        public static class UI
        {
            /// <summary>
            /// The icons.
            /// </summary>
            public static class Icons
            {
                /// <summary>
                /// Icon file names are resolved relative to an icon folder, so the bare file name
                /// is all that is stored.
                /// </summary>
                public static readonly string ProductCatalogGroup = "cart.png";
                public static readonly string ProductCatalog = "layout.png";
                public static readonly string Category = "report.png";
                public static readonly string ProductCatalogSearch = "settingsScript.gif";
            }

            /// <summary>
            /// The type part of a tree node's key ("Search_12"), and the Admin resource key of its text.
            /// </summary>
            public static class Identifiers
            {
                public const string ProductCatalogSearch = "Search";
            }

            public static class Resources
            {
                public const string ProductCatalogSearch = "menu_order_search";
            }

            /// <summary>
            /// Page keys use a lowercase name with an "_aspx" suffix instead of ".aspx".
            /// Marketing.ProductCatalogGroup and Roots.Marketing share "marketingstartpage_aspx"
            /// and so point at the same page.
            /// </summary>
            public static class Pages
            {
                /// <summary>
                /// The default.
                /// </summary>
                public const string Default = "startpage_aspx";

                /// <summary>
                /// The analytics.
                /// </summary>
                public static class Analytics
                {
                    /// <summary>
                    /// The product analytics.
                    /// </summary>
                    public const string Products = "productanalytics_aspx";

                    /// <summary>
                    /// The order analytics.
                    /// </summary>
                    public const string Orders = "orderanalytics_aspx";
                }

                /// <summary>
                /// The marketing.
                /// </summary>
                public static class Marketing
                {
                    /// <summary>
                    /// The product catalog group.
                    /// </summary>
                    public const string ProductCatalogGroup = "marketingstartpage_aspx";

                    /// <summary>
                    /// The campaign.
                    /// </summary>
                    public const string Campaign = "editcampaign_aspx";

                    /// <summary>
                    /// The campaign item.
                    /// </summary>
                    public const string CampaignItem = "editcampaignitem_aspx";
                }

                /// <summary>
                /// The orders.
                /// </summary>
                public static class Orders
                {
                    /// <summary>
                    /// The order.
                    /// </summary>
                    public const string Order = "editorder_aspx";

                    /// <summary>
                    /// The order group.
                    /// </summary>
                    public const string OrderGroup = "viewordergroup_aspx";

                    /// <summary>
                    /// The search.
                    /// </summary>
                    public const string Search = "zenvalix_orders_search_aspx";
                }

                /// <summary>
                /// The roots.
                /// </summary>
                public static class Roots
                {
                    /// <summary>
                    /// The stores.
                    /// </summary>
                    public const string Stores = "storesstartpage_aspx";

                    /// <summary>
                    /// The orders.
                    /// </summary>
                    public const string Orders = "ordersstartpage_aspx";

                    /// <summary>
                    /// The marketing.
                    /// </summary>
                    public const string Marketing = "marketingstartpage_aspx";

                    /// <summary>
                    /// The analytics.
                    /// </summary>
                    public const string Analytics = "analyticsstartpage_aspx";

                    /// <summary>
                    /// The settings.
                    /// </summary>
                    public const string Settings = "settingsstartpage_aspx";
                }

                /// <summary>
                /// The settings.
                /// </summary>
                public static class Settings
                {
                    /// <summary>
                    /// The price group.
                    /// </summary>
                    public const string PriceGroup = "editpricegroup_aspx";

                    /// <summary>
                    /// The product relation.
                    /// </summary>
                    public const string ProductRelation = "editproductrelationtype_aspx";

                    /// <summary>
                    /// The shipping method.
                    /// </summary>
                    public const string ShippingMethod = "editshippingmethod_aspx";

                    /// <summary>
                    /// The payment method.
                    /// </summary>
                    public const string PaymentMethod = "editpaymentmethod_aspx";

                    /// <summary>
                    /// The country.
                    /// </summary>
                    public const string Country = "editcountry_aspx";

                    /// <summary>
                    /// The currency.
                    /// </summary>
                    public const string Currency = "editcurrency_aspx";

                    /// <summary>
                    /// The order number.
                    /// </summary>
                    public const string OrderNumber = "editordernumberserie_aspx";

                    /// <summary>
                    /// The email profile.
                    /// </summary>
                    public const string EmailProfile = "editemailprofile_aspx";

                    /// <summary>
                    /// The email profile type.
                    /// </summary>
                    public const string EmailProfileType = "editemailprofiletype_aspx";

                    /// <summary>
                    /// The email type.
                    /// </summary>
                    public const string EmailType = "editemailtype_aspx";

                    /// <summary>
                    /// The definitions overview.
                    /// </summary>
                    public const string ProductDefinitionOverview = "editdefinitionsoverview_aspx";

                    /// <summary>
                    /// The product definition.
                    /// </summary>
                    public const string ProductDefinition = "editproductdefinition_aspx";

                    /// <summary>
                    /// The product definition field.
                    /// </summary>
                    public const string ProductDefinitionField = "editproductdefinitionfield_aspx";

                    /// <summary>
                    /// The definition.
                    /// </summary>
                    public const string Definition = "editdefinition_aspx";

                    /// <summary>
                    /// The definition field.
                    /// </summary>
                    public const string DefinitionField = "editdefinitionfield_aspx";

                    /// <summary>
                    /// The definition data type.
                    /// </summary>
                    public const string DataType = "editdatatype_aspx";

                    /// <summary>
                    /// The data type enum.
                    /// </summary>
                    public const string DataTypeEnum = "editdatatypeenum_aspx";

                    /// <summary>
                    /// The user access.
                    /// </summary>
                    public const string UserAccess = "edituseraccess_aspx";

                    /// <summary>
                    /// The user group access.
                    /// </summary>
                    public const string UserGroupAccess = "editusergroupaccess_aspx";

                    /// <summary>
                    /// The Search settings
                    /// </summary>
                    public const string Search = "searchsettings_aspx";

                    /// <summary>
                    /// The Apps Installer
                    /// </summary>
                    public const string AppInstaller = "installapppage_aspx";

                    /// <summary>
                    /// The Apps installed list
                    /// </summary>
                    public const string AppsInstalled = "installedappspage_aspx";
                }

                /// <summary>
                /// The stores.
                /// </summary>
                public static class Stores
                {
                    /// <summary>
                    /// The product catalog group.
                    /// </summary>
                    public const string ProductCatalogGroup = "editproductcataloggroup_aspx";

                    /// <summary>
                    /// The product catalog.
                    /// </summary>
                    public const string ProductCatalog = "editproductcatalog_aspx";

                    /// <summary>
                    /// The category.
                    /// </summary>
                    public const string Category = "editcategory_aspx";

                    /// <summary>
                    /// The product.
                    /// </summary>
                    public const string Product = "editproduct_aspx";

                    /// <summary>
                    /// The search.
                    /// </summary>
                    public const string Search = "searchproduct_aspx";
                }
            }

            /// <summary>
            /// Section names are user control file names ending in ".ascx". Case is kept as written
            /// for loading them.
            /// </summary>
            public static class Sections
            {
                /// <summary>
                /// The analytics.
                /// </summary>
                public static class Analytics
                {
                    /// <summary>
                    /// The orders.
                    /// </summary>
                    public static class Orders
                    {
                        /// <summary>
                        /// The sales totals.
                        /// </summary>
                        public const string SalesTotals = "SalesTotals.ascx";
                    }

                    /// <summary>
                    /// The products.
                    /// </summary>
                    public static class Products
                    {
                        /// <summary>
                        /// The product top 10.
                        /// </summary>
                        public const string ProductTop10 = "ProductTop10.ascx";
                    }
                }

                /// <summary>
                /// The marketing.
                /// </summary>
                public static class Marketing
                {
                    /// <summary>
                    /// The campaign.
                    /// </summary>
                    public static class Campaign
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditCampaignOverview.ascx";
                    }

                    /// <summary>
                    /// The campaign item.
                    /// </summary>
                    public static class CampaignItem
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditCampaignItemOverview.ascx";

                        /// <summary>
                        /// The ad.
                        /// </summary>
                        public const string Ad = "EditCampaignItemAd.ascx";
                    }
                }

                /// <summary>
                /// The orders.
                /// </summary>
                public static class Orders
                {
                    /// <summary>
                    /// The order.
                    /// </summary>
                    public static class Order
                    {
                        /// <summary>
                        /// The overview.
                        /// </summary>
                        public const string Overview = "EditOrderOverview.ascx";

                        /// <summary>
                        /// The discounts.
                        /// </summary>
                        public const string Discounts = "EditOrderDiscounts.ascx";

                        /// <summary>
                        /// The shipping.
                        /// </summary>
                        public const string Shipping = "EditOrderShipments.ascx";

                        /// <summary>
                        /// The payments.
                        /// </summary>
                        public const string Payments = "EditOrderPayments.ascx";

                        /// <summary>
                        /// The audit.
                        /// </summary>
                        public const string Audit = "EditOrderAudit.ascx";
                    }

                    /// <summary>
                    /// The order group.
                    /// </summary>
                    public static class OrderGroup
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "ViewOrderGroupOrders.ascx";
                    }

                    /// <summary>
                    /// The search.
                    /// </summary>
                    public static class Search
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "SearchOrders.ascx";
                    }
                }

                /// <summary>
                /// The roots.
                /// </summary>
                public static class Roots
                {
                    /// <summary>
                    /// The analytics.
                    /// </summary>
                    public static class Analytics
                    {
                        /// <summary>
                        /// The overview.
                        /// </summary>
                        public const string Overview = "AnalyticsStartPageWidgets.ascx";
                    }

                    /// <summary>
                    /// The marketing.
                    /// </summary>
                    public static class Marketing
                    {
                        /// <summary>
                        /// The overview.
                        /// </summary>
                        public const string Overview = "MarketingStartPageWidgets.ascx";
                    }

                    /// <summary>
                    /// The orders.
                    /// </summary>
                    public static class Orders
                    {
                        /// <summary>
                        /// The overview.
                        /// </summary>
                        public const string Overview = "OrdersStartPageWidgets.ascx";
                    }

                    /// <summary>
                    /// The settings.
                    /// </summary>
                    public static class Settings
                    {
                        /// <summary>
                        /// The overview.
                        /// </summary>
                        public const string Overview = "SettingsStartPageWidgets.ascx";
                    }

                    /// <summary>
                    /// The stores.
                    /// </summary>
                    public static class Stores
                    {
                        /// <summary>
                        /// The overview.
                        /// </summary>
                        public const string Overview = "StoresStartPageWidgets.ascx";
                    }
                }

                /// <summary>
                /// The settings.
                /// </summary>
                public static class Settings
                {
                    /// <summary>
                    /// The country.
                    /// </summary>
                    public static class Country
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditCountryBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The currency.
                    /// </summary>
                    public static class Currency
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditCurrencyBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The data type.
                    /// </summary>
                    public static class DataType
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditDataTypeBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The data type enum.
                    /// </summary>
                    public static class DataTypeEnum
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditDataTypeEnumBaseProperties.ascx";

                        /// <summary>
                        /// The multilingual dataTypeeum descriptions.
                        /// </summary>
                        public const string MultilingualDataTypeEnumDescriptions = "EditDataTypeEnumDescription.ascx";
                    }

                    /// <summary>
                    /// The definition.
                    /// </summary>
                    public static class Definition
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditDefinitionBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The definition field.
                    /// </summary>
                    public static class DefinitionField
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditDefinitionFieldBaseProperties.ascx";

                        /// <summary>
                        /// The multilingual definition field descriptions.
                        /// </summary>
                        public const string MultilingualDefinitionFieldDescriptions = "EditDefinitionFieldDescription.ascx";
                    }

                    /// <summary>
                    /// The email profile.
                    /// </summary>
                    public static class EmailProfile
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditEmailProfileBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The email profile type.
                    /// </summary>
                    public static class EmailProfileType
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditEmailProfileTypeInformation.ascx";

                        /// <summary>
                        /// The multilingual email profile content.
                        /// </summary>
                        public const string MultilingualEmailProfileContent = "EditEmailProfileContent.ascx";
                    }

                    /// <summary>
                    /// The email type.
                    /// </summary>
                    public static class EmailType
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditEmailTypeBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The order number.
                    /// </summary>
                    public static class OrderNumber
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditOrderNumberSerieBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The payment method.
                    /// </summary>
                    public static class PaymentMethod
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditPaymentMethodBaseProperties.ascx";

                        /// <summary>
                        /// The access.
                        /// </summary>
                        public const string Access = "EditPaymentMethodAvailability.ascx";

                        /// <summary>
                        /// The pricing.
                        /// </summary>
                        public const string Pricing = "EditPaymentMethodPricing.ascx";

                        /// <summary>
                        /// The multilingual payment method descriptions.
                        /// </summary>
                        public const string MultilingualPaymentMethodDescriptions = "EditPaymentMethodDescription.ascx";
                    }

                    /// <summary>
                    /// The price group.
                    /// </summary>
                    public static class PriceGroup
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditPriceGroupBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The product definition.
                    /// </summary>
                    public static class ProductDefinition
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditProductDefinitionBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The product definition field.
                    /// </summary>
                    public static class ProductDefinitionField
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditProductDefinitionFieldBaseProperties.ascx";

                        /// <summary>
                        /// The multi lingual product definition field descriptions.
                        /// </summary>
                        public const string MultiLingualProductDefinitionFieldDescriptions =
                            "EditProductDefinitionFieldDescription.ascx";
                    }

                    /// <summary>
                    /// The definitions overview.
                    /// </summary>
                    public static class ProductDefinitionOverview
                    {
                        /// <summary>
                        /// The overview.
                        /// </summary>
                        public const string Overview = "EditDefinitionsOverview.ascx";
                    }

                    /// <summary>
                    /// The product relation.
                    /// </summary>
                    public static class ProductRelation
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditProductRelationTypeBaseProperties.ascx";
                    }

                    /// <summary>
                    /// The search.
                    /// </summary>
                    public static class Search
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "IndexFromScratch.ascx";
                    }

                    /// <summary>
                    /// The shipping method.
                    /// </summary>
                    public static class ShippingMethod
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditShippingMethodBaseProperties.ascx";

                        /// <summary>
                        /// The access.
                        /// </summary>
                        public const string Access = "EditShippingMethodAvailability.ascx";

                        /// <summary>
                        /// The pricing.
                        /// </summary>
                        public const string Pricing = "EditShippingMethodPrices.ascx";

                        /// <summary>
                        /// The multilingual shipping method descriptions.
                        /// </summary>
                        public const string MultilingualShippingMethodDescriptions = "EditShippingMethodDescription.ascx";
                    }

                    /// <summary>
                    /// The user access.
                    /// </summary>
                    public static class UserAccess
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditUserRoles.ascx";
                    }

                    /// <summary>
                    /// The user group access.
                    /// </summary>
                    public static class UserGroupAccess
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditUserGroupRoles.ascx";
                    }
                }

                /// <summary>
                /// The stores.
                /// </summary>
                public static class Stores
                {
                    /// <summary>
                    /// The category.
                    /// </summary>
                    public static class Category
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditCategoryBaseProperties.ascx";

                        /// <summary>
                        /// The media.
                        /// </summary>
                        public const string Media = "EditCategoryMedia.ascx";

                        /// <summary>
                        /// The products.
                        /// </summary>
                        public const string Products = "EditCategoryProducts.ascx";

                        /// <summary>
                        /// The multilingual category descriptions.
                        /// </summary>
                        public const string MultilingualCategoryDescriptions = "EditCategoryDescription.ascx";
                    }

                    /// <summary>
                    /// The product.
                    /// </summary>
                    public static class Product
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditProductBaseProperties.ascx";

                        /// <summary>
                        /// The variants.
                        /// </summary>
                        public const string Variants = "EditProductVariants.ascx";

                        /// <summary>
                        /// The pricing.
                        /// </summary>
                        public const string Pricing = "EditProductPricing.ascx";

                        /// <summary>
                        /// The media.
                        /// </summary>
                        public const string Media = "EditProductMedia.ascx";

                        /// <summary>
                        /// The categories.
                        /// </summary>
                        public const string Categories = "EditProductCatalogs.ascx";

                        /// <summary>
                        /// The related products.
                        /// </summary>
                        public const string RelatedProducts = "EditProductRelations.ascx";

                        /// <summary>
                        /// The reviews.
                        /// </summary>
                        public const string Reviews = "EditProductReview.ascx";

                        /// <summary>
                        /// The multilingual product descriptions.
                        /// </summary>
                        public const string MultilingualProductDescriptions = "EditProductDescription.ascx";
                    }

                    /// <summary>
                    /// The product catalog.
                    /// </summary>
                    public static class ProductCatalog
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditProductCatalogBaseProperties.ascx";

                        /// <summary>
                        /// The multilingual product catalog descriptions.
                        /// </summary>
                        public const string MultilingualProductCatalogDescriptions = "EditProductCatalogDescription.ascx";
                    }

                    /// <summary>
                    /// The product catalog group.
                    /// </summary>
                    public static class ProductCatalogGroup
                    {
                        /// <summary>
                        /// The common.
                        /// </summary>
                        public const string Common = "EditProductCatalogGroup.ascx";

                        /// <summary>
                        /// The pending reviews.
                        /// </summary>
                        public const string PendingReviews = "EditProductReviewGroup.ascx";
                    }

                    /// <summary>
                    /// The search.
                    /// </summary>
                    public static class Search
                    {
                        /// <summary>
                        /// The search tab.
                        /// </summary>
                        public const string SearchTab = "SearchProducts.ascx";
                    }
                }
            }
        }

        /// <summary>
        /// Holds constants used by the data provider.
        /// </summary>
        public static class DataProvider
        {
            /// <summary>
            /// Node type keys for the back-office navigation tree. Casing is inconsistent on
            /// purpose ("pricegroup", "orderGroup", "CatalogFoundation"), so matches must use these
            /// exact strings.
            /// </summary>
            public static class NodeType
            {
                public const string Root = "root";
                public const string Dashboard = "dashboard";
                public const string Marketing = "marketing";
                public const string Campaign = "campaign";
                public const string CampaignItem = "campaignItem";
                public const string Orders = "orders";
                public const string Order = "order";
                public const string PriceGroup = "pricegroup";
                public const string Settings = "settings";
                public const string Apps = "apps";
                public const string OrderGroup = "orderGroup";
                public const string OrdersSearch = "ordersSearch";
                public const string ProductVariant = "productVariant";
                public const string Catalog = "catalog";
                /// <summary>
                /// This key has the same text as the Cache.Regions.CatalogFoundation value but is a
                /// separate constant. Changing one does not change the other.
                /// </summary>
                public const string CatalogFoundation = "CatalogFoundation";
                public const string ProductCatalogGroup = "productCatalogGroup";
                public const string MarketingProductCatalogGroup = "marketingProductCatalogGroup";
                public const string ProductCatalog = "productCatalog";
                public const string ProductCategory = "productCategory";
                public const string Category = "category";
                public const string Product = "product";
                public const string SellableProduct = "sellableProduct";
                public const string CatalogSearch = "catalogSearch";
                public const string Analytics = "analytics";
                public const string OrderAnalytics = "orderanalytics";
                public const string ProductAnalytics = "productanalytics";
                public const string SettingsCatalog = "settingsCatalog";
                public const string SettingsCatalogPriceGroup = "settingsCatalogPriceGroup";
                public const string SettingsCatalogPriceGroups = "settingsCatalogPriceGroups";
                public const string SettingsCatalogProductRelation = "settingsCatalogProductRelation";
                public const string SettingsCatalogProductRelations = "settingsCatalogProductRelations";
                public const string SettingsDefinitions = "settingsDefinitions";
                public const string SettingsDefinitionsProductDefinitions = "settingsDefinitionsProductDefinitions";
                public const string SettingsDefinitionsDynamicDefinitions = "settingsDefinitionsDynamicDefinitions";
                public const string SettingsDefinitionsProductDefinition = "settingsDefinitionsProductDefinition";
                public const string SettingsDefinitionsDynamicDefinition = "settingsDefinitionsDynamicDefinition";
                public const string SettingsDefinitionsDataTypes = "settingsDefinitionsDataTypes";
                public const string SettingsDefinitionsDataType = "settingsDefinitionsDataType";
                public const string SettingsDefinitionsProductDefinitionField = "settingsDefinitionsProductDefinitionField";
                public const string SettingsDefinitionsDynamicDefinitionField = "settingsDefinitionsDynamicDefinitionField";
                public const string SettingsDefinitionsDataTypeEnum = "settingsDefinitionsDataTypeEnum";
                public const string SettingsEmail = "settingsEmail";
                public const string SettingsEmailProfiles = "settingsEmailProfiles";
                public const string SettingsEmailProfile = "settingsEmailProfile";
                public const string SettingsEmailType = "settingsEmailType";
                public const string SettingsEmailTypes = "settingsEmailTypes";
                public const string SettingsEmailProfileType = "settingsEmailProfileType";
                public const string SettingsMemberGroup = "settingsMemberGroup";
                public const string SettingsMemberType = "settingsMemberType";
                public const string ShippingMethod = "shippingMethod";
                public const string SettingsOrders = "settingsOrders";
                public const string SettingsOrdersShippingMethods = "settingsOrdersShippingMethods";
                public const string SettingsOrdersPaymentMethods = "settingsOrdersPaymentMethods";
                public const string SettingsOrdersCountries = "settingsOrdersCountries";
                public const string SettingsOrdersCurrencies = "settingsOrdersCurrencies";
                public const string SettingsOrdersOrderNumbers = "settingsOrdersOrderNumbers";
                public const string PaymentMethod = "paymentMethod";
                public const string Country = "country";
                public const string Currency = "currency";
                public const string OrderNumber = "orderNumber";
                public const string SettingsSecurity = "settingsSecurity";
                public const string SettingsSecurityUser = "settingsSecurityUser";
                public const string SettingsSecurityUserGroup = "settingsSecurityUserGroup";
                public const string SettingsSecurityUsers = "settingsSecurityUsers";
                public const string SettingsSecurityUserGroups = "settingsSecurityUserGroups";
                public const string SettingsApps = "settingsApps";
                public const string SettingsAppsInstall = "settingsAppsInstall";
                public const string Domain = "domain";
                public const string ProductDefinitionTemplate = "productDefinitionTemplate";
                public const string ProductDefinitionTemplateVariant = "productDefinitionTemplateVariant";
                public const string DefinitionTemplate = "definitionTemplate";
                public const string SettingsSearch = "settingsSearch";
                /// <summary>
                /// The template field node keys from here down start with an uppercase letter,
                /// unlike most of the keys above. Keep them as they are written.
                /// </summary>
                public const string PriceGroupTemplateField = "PriceGroupTemplateField";
                public const string PriceGroupTemplateFieldForVariant = "PriceGroupTemplateFieldForVariant";
                public const string ProductDefinitionTemplateSectionDynamicDefinitions = "ProductDefinitionTemplateSectionDynamicDefinitions";
                public const string ProductDefinitionFieldTemplateField = "ProductDefinitionFieldTemplateField";
                public const string ProductDefinitionTemplateSectionDynamicDefinitionsForVariant = "ProductDefinitionTemplateSectionDynamicDefinitionsForVariant";
                public const string ProductDefinitionFieldTemplateFieldForVariant = "ProductDefinitionFieldTemplateFieldForVariant";
                public const string CategoryDefinitionDynamicFieldsSection = "CategoryDefinitionDynamicFieldsSection";
                public const string CategoryDefinitionDynamicFieldsField = "CategoryDefinitionDynamicFieldsField";
                public const string AllowedPriceGroupField = "AllowedPriceGroupField";
            }
        }

        public static class Pagination
        {
            /// <summary>
            /// Default page size for paged lists when the caller gives no limit.
            /// </summary>
            public const int DefaultLimit = 30;
        }
    }
}
