/*
 * Builds a map from role and settings names to localized icon values, resolving the resource
 * manager once per call and reusing it for all twenty entries. Several names share an icon name:
 * for example, the create, edit and delete product roles all map to "category".
 */
using System.Collections.Generic;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Security
{
    public static class MapOfRolesAndIcons
    {
        /// <summary>
        /// Returns a new dictionary each time, so a caller that changes its copy affects no other
        /// caller.
        /// </summary>
        public static Dictionary<string, string> Build()
        {
            IResourceManager resourceManager = ObjectFactory.Instance.Resolve<IResourceManager>();

            // The collection initializer calls Add for each entry, so a repeated key throws
            // ArgumentException when Build runs. Lookups use the default case-sensitive string
            // comparer, so "languages" would not find "Languages".
            return new Dictionary<string, string>
            {
                {"Roles", resourceManager.GetLocalizedIcon("settings-security")},
                {"ProductCatalogGroupRole", resourceManager.GetLocalizedIcon("store")},
                {"PurchaseOrderRole", resourceManager.GetLocalizedIcon("orders")},
                {"CreateProductRole", resourceManager.GetLocalizedIcon("category")},
                {"EditProductRole", resourceManager.GetLocalizedIcon("category")},
                {"DeleteProductRole", resourceManager.GetLocalizedIcon("category")},
                {"CreateProductCatalogRole", resourceManager.GetLocalizedIcon("catalog")},
                {"DeleteProductCatalogRole", resourceManager.GetLocalizedIcon("catalog")},
                {"AnalyticsRole", resourceManager.GetLocalizedIcon("analytics")},
                {"MarketingRole", resourceManager.GetLocalizedIcon("marketing")},
                {"EditPurchaseOrderRole", resourceManager.GetLocalizedIcon("orders-order")},
                {"EditOrderStatusRole", resourceManager.GetLocalizedIcon("orders-order")},
                {"LanguageRole",resourceManager.GetLocalizedIcon("settings-orders-countries")},
                {"Languages",resourceManager.GetLocalizedIcon("settings-orders-countries")},
                {"PriceGroups",resourceManager.GetLocalizedIcon("settings-catalog-pricegroups")},
                {"PriceGroupRole",resourceManager.GetLocalizedIcon("settings-catalog-pricegroups")},
                {"ProductCatalogRole", resourceManager.GetLocalizedIcon("catalog")},
                {"SettingsRole", resourceManager.GetLocalizedIcon("settings")},
                {"CreateProductCatalogGroupRole",resourceManager.GetLocalizedIcon("store")},
                {"DeleteProductCatalogGroupRole",resourceManager.GetLocalizedIcon("store")}
                ,
            };
        }
    }
}
