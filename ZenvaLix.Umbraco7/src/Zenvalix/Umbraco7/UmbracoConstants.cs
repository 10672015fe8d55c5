/*
 * Collects the fixed strings this assembly uses: one Umbraco app setting key, the backend tree
 * node types, and media XML attribute names. They are grouped in nested structs that serve only as
 * name scopes, as in UmbracoConstants.MenuNodeTypes.Product. Every value is a const, so each use
 * is replaced by the literal when compiled.
 */
namespace ZenvaLix.Umbraco7
{
    internal class UmbracoConstants
    {
        public struct Configuration
        {
            public struct AppSettings
            {
                /// <summary>
                /// The key under which the inUmbracoContext setting is read from appSettings.
                /// </summary>
                public const string InUmbracoContext = "inUmbracoContext";
            }
        }

        /// <summary>
        /// Tree node type identifiers. Values mostly follow the tree's nesting through their
        /// prefixes: for example, PriceGroup, settings_catalog_pricegroups_pricegroup, extends the
        /// settings_catalog_pricegroups prefix of PriceGroupsRoot. Most container nodes end in
        /// _root.
        /// </summary>
        public struct MenuNodeTypes
        {
            /// <summary>
            /// Content nodes from catalog group down to product, plus orders and order search,
            /// carry no prefix.
            /// </summary>
            public const string ProductCatalogGroup = "product_catalog_group";

            public const string ProductCatalog = "product_catalog";

            public const string Category = "category";

            public const string Product = "product";

            public const string OrderGroup = "order_group";

            public const string Order = "order";

            public const string OrderSearch = "order_search";

            /// <summary>
            /// Catalog settings nodes share the settings_catalog prefix.
            /// </summary>
            public const string ProductCatalogSettings = "settings_catalog_root";

            public const string ProductDefinitionSettingsRoot = "settings_catalog_productdefinition_root";

            public const string ProductDefinitionSettings = "settings_catalog_productdefinition";

            public const string ProductDefinitionFieldSettings = "settings_catalog_productdefinition_field";

            /// <summary>
            /// These two security roots start with menu_, like the resource keys the section
            /// providers pass to GetLocalizedResourceText.
            /// </summary>
            public const string UserSecurityRoot = "menu_settings_userSecurity_root";

            public const string GroupSecurityRoot = "menu_settings_groupSecurity_root";

            /// <summary>
            /// Definition nodes share settings_definitions, except the root, which sits under
            /// settings_orders.
            /// </summary>
            public const string DefinitionRoot = "settings_orders_definitions_root";

            public const string DefinitionType = "settings_definitions_definitionType";

            public const string Definition = "settings_definitions_definition";

            public const string DefinitionField = "settings_definitions_definition_definitionField";

            public const string DefinitionsProduct = "settings_definitions_product";

            public const string Definitions = "settings_definitions";

            public const string DefinitionFieldSettings = "settings_definitions_field";

            public const string DataTypeRoot = "settings_definitions_datatypes_root";

            public const string DataType = "settings_definitions_datatype";

            public const string DataTypeEnum = "settings_definitions_datatype_enum";

            public const string PriceGroupsRoot = "settings_catalog_pricegroups_root";

            public const string ProductRelationTypesRoot = "settings_catalog_productrelationtypes_root";

            public const string ProductRelationType = "settings_catalog_productrelationtype";

            public const string PriceGroup = "settings_catalog_pricegroups_pricegroup";

            /// <summary>
            /// Order settings: shipping, payment, emails, countries, currencies and order number
            /// series.
            /// </summary>
            public const string OrdersRootSettings = "settings_orders_root";

            public const string ShippingMethodsRoot = "settings__orders_shippingmethods_root";

            public const string ShippingMethod = "settings_orders__shippingmethods_shippingmethod";

            public const string PaymentMethodsRoot = "settings_order_paymentmethods_root";

            public const string PaymentMethod = "settings_orders_paymentmethods_paymentmethod";

            public const string EmailRoot = "settings_orders_emails_root";

            public const string EmailProfilesRoot = "settings_orders_emails_profiles_root";

            public const string EmailProfile = "settings_orders_emails_profile";

            public const string EmailProfileType = "settings_orders_emails_profile_type";

            public const string EmailTypesRoot = "settings_orders_emails_types_root";

            public const string EmailType = "settings_orders_emails_type";

            public const string CountriesRoot = "settings_orders_countries_root";

            public const string Country = "settings_orders_countries_country";

            public const string CurrenciesRoot = "settings_orders_currencies";

            public const string Currency = "settings_orders_currencies_currency";

            public const string OrderNumberSeriesRoot = "settings_orders_ordernumbersseries_root";

            public const string OrderNumberSeries = "settings_orders_ordernumbersseries_ordernumberserie";

            /// <summary>
            /// Marketing nodes all start with marketing.
            /// </summary>
            public const string Marketing = "marketing";

            public const string Campaign = "marketing_campaign";

            public const string CampaignItem = "marketing_campaign_item";

            public const string MarketingStore = "marketing_store";

            public const string SearchRoot = "search_root";
        }

        /// <summary>
        /// Attribute names read from Umbraco media XML.
        /// </summary>
        public struct XmlAttributes
        {
            /// <summary>
            /// The umbraco-prefixed names are Umbraco's standard media property aliases; parentID
            /// holds the id of the parent node.
            /// </summary>
            public struct Media
            {
                public const string Alias = "alias";

                public const string File = "umbracoFile";

                public const string Width = "umbracoWidth";

                public const string Height = "umbracoHeight";

                public const string Bytes = "umbracoBytes";

                public const string Extension = "umbracoExtension";

                public const string ParentId = "parentID";
            }
        }
    }
}
