/*
 * Central string constants for the Umbraco 7 integration, grouped in nested structs that act only
 * as namespaces, since they hold nothing but const fields and an instance would carry no data.
 * MenuNodeTypes names each kind of node in the ZenvaLix backend menus, XmlAttributes.Media names
 * attributes of Umbraco media, and Configuration.AppSettings names a configuration key.
 */
namespace ZenvaLix.Umbraco7
{
    internal class UmbracoConstants
    {
        /// <summary>
        /// One identifier per kind of menu node; most roots end in "_root" and their children build
        /// on the same wording, as "settings_catalog_productdefinition_root" sits over
        /// "settings_catalog_productdefinition" and its "_field" nodes.
        /// </summary>
        public struct MenuNodeTypes
        {
            #region Catalog UmbracoContext Menu.

            /// <summary>
            /// Content-side nodes for browsing from catalog groups down to products, and for order
            /// groups, orders and order search.
            /// </summary>
            public const string ProductCatalogGroup = "product_catalog_group";
            public const string ProductCatalog = "product_catalog";
            public const string Category = "category";
            public const string Product = "product";
            public const string OrderGroup = "order_group";
            public const string Order = "order";
            public const string OrderSearch = "order_search";

            #endregion

            #region Shop Catalog Settings Menu.

            /// <summary>
            /// Roots of the catalog settings subtrees; the two security roots use a
            /// "menu_settings_" prefix, unlike the rest.
            /// </summary>
            public const string ProductCatalogSettings = "settings_catalog_root";

            public const string ProductDefinitionSettingsRoot = "settings_catalog_productdefinition_root";
            public const string ProductDefinitionSettings = "settings_catalog_productdefinition";
            public const string ProductDefinitionFieldSettings = "settings_catalog_productdefinition_field";
            public const string UserSecurityRoot = "menu_settings_userSecurity_root";
            
            public const string GroupSecurityRoot = "menu_settings_groupSecurity_root";

            #endregion

            #region Definitions Menu

            // Definitions.
            public const string DefinitionRoot = "settings_orders_definitions_root";
            /// <summary>
            /// Nodes of the definitions subtree; the data type nodes further down share the
            /// "settings_definitions_" prefix.
            /// </summary>
            public const string DefinitionType = "settings_definitions_definitionType";
            public const string Definition = "settings_definitions_definition";
            public const string DefinitionField = "settings_definitions_definition_definitionField";
            public const string DefinitionsProduct = "settings_definitions_product";
            public const string Definitions = "settings_definitions";

            public const string DefinitionFieldSettings = "settings_definitions_field";

            // Datatypes.
            public const string DataTypeRoot = "settings_definitions_datatypes_root";
            public const string DataType = "settings_definitions_datatype";
            public const string DataTypeEnum = "settings_definitions_datatype_enum";

            #endregion

            #region PriceGroup Menu.

            public const string PriceGroupsRoot = "settings_catalog_pricegroups_root";

            #endregion

            #region ProductRelationType Menu.

            public const string ProductRelationTypesRoot = "settings_catalog_productrelationtypes_root";
            public const string ProductRelationType = "settings_catalog_productrelationtype";
            /// <summary>
            /// Its value extends the price group root's "settings_catalog_pricegroups" prefix, so
            /// it names a node under PriceGroupsRoot even though it sits in this region.
            /// </summary>
            public const string PriceGroup = "settings_catalog_pricegroups_pricegroup";

            #endregion

            #region Setting Menu.

            #region General Settings

            public const string OrdersRootSettings = "settings_orders_root";

            #region Shippment Method
            public const string ShippingMethodsRoot = "settings__orders_shippingmethods_root";
            public const string ShippingMethod = "settings_orders__shippingmethods_shippingmethod";
            #endregion

            #region Payment Method
            public const string PaymentMethodsRoot = "settings_order_paymentmethods_root";
            public const string PaymentMethod = "settings_orders_paymentmethods_paymentmethod";

            #endregion

            #region Email Settings

            public const string EmailRoot = "settings_orders_emails_root";

            public const string EmailProfilesRoot = "settings_orders_emails_profiles_root";
            public const string EmailProfile = "settings_orders_emails_profile";
            public const string EmailProfileType = "settings_orders_emails_profile_type";
            
            public const string EmailTypesRoot = "settings_orders_emails_types_root";
            public const string EmailType = "settings_orders_emails_type";

            #endregion

            #region Country

            public const string CountriesRoot = "settings_orders_countries_root";
            public const string Country = "settings_orders_countries_country";

            #endregion

            #region Currency

            public const string CurrenciesRoot = "settings_orders_currencies";
            public const string Currency = "settings_orders_currencies_currency";

            #endregion

            #region Order Number Series

            public const string OrderNumberSeriesRoot = "settings_orders_ordernumbersseries_root";
            public const string OrderNumberSeries = "settings_orders_ordernumbersseries_ordernumberserie";

            #endregion

            #region Marketing Settings.

            /// <summary>
            /// Marketing nodes: the marketing root, campaigns, their items and the marketing store.
            /// </summary>
            public const string Marketing = "marketing";
            public const string Campaign = "marketing_campaign";
            public const string CampaignItem = "marketing_campaign_item";
            public const string MarketingStore = "marketing_store";

            #endregion

            #endregion

            #region Searchs
            /// <summary>
            /// Root node of the search menu.
            /// </summary>
            public const string SearchRoot = "search_root";
            #endregion

            #endregion
        }

        /// <summary>
        /// Names used when reading Umbraco media XML; umbracoFile and the other umbraco-prefixed
        /// names are Umbraco's standard media property aliases.
        /// </summary>
        public struct XmlAttributes
        {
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

        public struct Configuration
        {
            public struct AppSettings
            {
                /// <summary>
                /// Holds only the key name; the value comes from the site's appSettings.
                /// </summary>
                public const string InUmbracoContext = "inUmbracoContext";
            }
        }
    }
}
