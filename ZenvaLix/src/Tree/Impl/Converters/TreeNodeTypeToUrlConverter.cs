/*
 * Maps a tree node's type string to a relative admin page URL. Most cases append the node's
 * ItemId, and some also append its ItemContextId, each as a path segment. Section roots end in a
 * slash with no id, search pages pass a fixed -1, and some settings pages take no id at all.
 * Unknown types and one email-type placeholder yield false, with url left as the empty string.
 */
using ZenvaLix.Extensions;

namespace ZenvaLix.Tree.Impl.Converters
{
    /// <summary>
    /// Default implementation for Zenvalix
    /// </summary>
    internal class TreeNodeTypeToUrlConverter : ITreeNodeTypeToUrlConverter
    {
        /// <summary>
        /// Follows the Try pattern: it returns true with url set when the type is recognised and
        /// false otherwise, so callers should read url only on true. The node itself must be
        /// non-null, because NodeType is read from it directly.
        /// </summary>
        public bool TryConvert(ITreeNodeContent treeNodeContent, out string url) {
            // An out parameter must be assigned on every path, so each early false return hands
            // back this empty string.
            url = string.Empty;
            // String cases match exactly and case-sensitively, so "productanalytics" and
            // "productAnalytics" are different types. A null NodeType matches no case.
            switch (treeNodeContent.NodeType)
            {
                case "root":
                    // Top-level section pages end with a slash and carry no item id.
                    url = "zenvalix/LandingPages/StartPage.aspx/";
                    break;
                case "catalog":
                    url = "zenvalix/Catalog/StoresStartPage.aspx/";
                    break;
                case "orders":
                    url = "zenvalix/Orders/OrdersStartPage.aspx/";
                    break;
                case "marketing":
                    url = "zenvalix/Marketing/MarketingStartPage.aspx/";
                    break;
                case "settings":
                    url = "zenvalix/settings/settingsStartPage.aspx/";
                    break;
                case "analytics":
                    url = "zenvalix/Analytics/AnalyticsStartPage.aspx/";
                    break;

                case "productCatalogGroup":
                    // ItemId becomes the last path segment. For example, ItemId "12" gives
                    // zenvalix/catalog/editproductcataloggroup.aspx/12.
                    url = "zenvalix/catalog/editproductcataloggroup.aspx/" + treeNodeContent.ItemId;
                    break;

                case "productCatalog":
                    url = "zenvalix/catalog/editproductcatalog.aspx/" + treeNodeContent.ItemId;
                    break;

                case "productCategory":
                    url = "zenvalix/catalog/editcategory.aspx/" + treeNodeContent.ItemId;
                    break;

                case "product":
                    url = "zenvalix/catalog/editproduct.aspx/" + treeNodeContent.ItemId;
                    break;

                case "productVariant":
                    // Variants open the same edit page as products, but they append ItemContextId
                    // rather than ItemId.
                    url = "zenvalix/catalog/editproduct.aspx/" + treeNodeContent.ItemContextId;
                    break;

                case "catalogSearch":
                    // Search pages open with no particular item, and the fixed -1 fills the id
                    // segment.
                    url = "zenvalix/catalog/searchproduct.aspx/-1";
                    break;

                case "orderGroup":
                    url = "zenvalix/orders/viewordergroup.aspx/" + treeNodeContent.ItemId;
                    break;

                case "order":
                    url = "zenvalix/orders/editorder.aspx/" + treeNodeContent.ItemId;
                    break;

                case "ordersSearch":
                    url = "zenvalix/orders/search.aspx/-1";
                    break;

                case "campaign":
                    url = "zenvalix/marketing/editcampaign.aspx/" + treeNodeContent.ItemId;
                    break;

                case "campaignItem":
                    // Two segments, ItemId then ItemContextId. For example, "5" and "9" give
                    // zenvalix/marketing/editcampaignitem.aspx/5/9.
                    url = "zenvalix/marketing/editcampaignitem.aspx/" + treeNodeContent.ItemId + "/" + treeNodeContent.ItemContextId;
                    break;

                case "productanalytics":
                    // The analytics pages have no id segment and, unlike the section roots, no
                    // trailing slash.
                    url = "zenvalix/analytics/ProductAnalytics.aspx";
                    break;

                case "orderanalytics":
                    url = "zenvalix/analytics/OrderAnalytics.aspx";
                    break;

                case "settingsCatalogPriceGroup":
                    url = "zenvalix/settings/catalog/editpricegroup.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsCatalogProductRelation":
                    url = "zenvalix/settings/catalog/editproductrelationtype.aspx/" + treeNodeContent.ItemId;
                    break;

                case "shippingMethod":
                    url = "zenvalix/settings/orders/editshippingmethod.aspx/" + treeNodeContent.ItemId;
                    break;

                case "paymentMethod":
                    url = "zenvalix/settings/orders/editpaymentmethod.aspx/" + treeNodeContent.ItemId;
                    break;

                case "country":
                    url = "zenvalix/settings/orders/editCountry.aspx/" + treeNodeContent.ItemId;
                    break;

                case "currency":
                    url = "zenvalix/settings/orders/editCurrency.aspx/" + treeNodeContent.ItemId;
                    break;

                case "orderNumber":
                    url = "zenvalix/settings/orders/editOrderNumberSerie.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsEmailProfiles":
                    // The email list routes are extensionless paths rather than .aspx pages.
                    url = "zenvalix/settings/email/profiles";
                    break;

                case "settingsEmailTypes":
                    url = "zenvalix/settings/email/types";
                    break;

                case "settingsEmailProfile":
                    url = "zenvalix/settings/email/editemailProfile.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsEmailProfileType":
                    url = "zenvalix/settings/email/editEmailProfileType.aspx/" + treeNodeContent.ItemId + "/" + treeNodeContent.ItemContextId;
                    break;

                case "settingsEmailType":
                    // Only the exact string "-2" counts as the placeholder. Any other id,
                    // including other negative values, builds the edit URL below.
                    if (treeNodeContent.ItemId == "-2")
                    {
                        // "All Profiles" is a placeholder in the tree to view all profile types, and should not link anywhere when clicked
                        return false;
                    }
                    url = "zenvalix/settings/email/editemailtype.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsDefinitionsProductDefinitions":
                    url = "zenvalix/settings/definitions/editDefinitionsOverview.aspx";
                    break;

                case "settingsDefinitionsProductDefinition":
                    url = "zenvalix/settings/definitions/editproductdefinition.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsDefinitionsProductDefinitionField":
                    // Uses the same two-segment pattern as campaign items, ItemId and then
                    // ItemContextId.
                    url = "zenvalix/settings/definitions/editproductdefinitionfield.aspx/" + treeNodeContent.ItemId + "/" +
                          treeNodeContent.ItemContextId;
                    break;

                case "settingsDefinitionsDynamicDefinition":
                    url = "zenvalix/settings/definitions/editdefinition.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsDefinitionsDynamicDefinitionField":
                    url = "zenvalix/settings/definitions/editdefinitionfield.aspx/" + treeNodeContent.ItemId + "/" + treeNodeContent.ItemContextId;
                    break;

                case "settingsDefinitionsDataType":
                    url = "zenvalix/settings/definitions/editdatatype.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsDefinitionsDataTypeEnum":
                    url = "zenvalix/settings/definitions/editDataTypeEnum.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsSecurityUser":
                    url = "zenvalix/settings/security/EditUserAccess.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsSecurityUserGroup":
                    url = "zenvalix/settings/security/EditUserGroupAccess.aspx/" + treeNodeContent.ItemId;
                    break;

                case "settingsSearch":
                    url = "zenvalix/settings/search/SearchSettings.aspx";
                    break;
                // Any type not listed above, including a null NodeType, ends here with url still
                // empty.
                default:
                    return false; // must return invalid option type
            }

            // This line is reached only through a break from a matched case. Each of those cases
            // sets url from a non-empty literal, so true always comes with a non-empty url.
            return true;
        }
    }
}
