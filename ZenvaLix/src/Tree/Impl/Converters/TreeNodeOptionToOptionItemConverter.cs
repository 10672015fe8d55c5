/*
 * Turns a tree node's option into the menu item object sent for display, choosing the item class
 * and action address from the option's type string. Separator and refresh items are fixed kinds.
 * Create, delete, and sort or prioritize kinds each pair an item class with a fixed path, and some
 * append the caller's itemId and itemContextId to it. No fields are kept between calls, so each
 * call depends only on its arguments. The bool result tells the caller whether an item was
 * produced.
 */
using ZenvaLix.Extensions;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Tree.Impl.Converters
{
    /// <summary>
    /// Default implementation for Zenvalix
    /// </summary>
    internal class TreeNodeOptionToOptionItemConverter : ITreeNodeOptionToOptionItemConverter
    {
        /// <summary>
        /// Maps a tree node option to the menu item the client renders, matching the option type
        /// exactly and case-sensitively. Returns false, with the out value left null, for any type
        /// not listed here.
        /// </summary>
        public bool TryConvert(ITreeNodeOption option, string itemId, string itemContextId, out IOptionItem optionItem)
        {
            // The out value must be assigned on every path, including the default branch that
            // returns false.
            optionItem = null;
            // Reading option.OptionType throws a NullReferenceException when option is null,
            // before any case is tested. An option whose OptionType is null matches no case label,
            // reaches the default branch and returns false.
            switch (option.OptionType)
            {
                // The case label is spelled "seperator", so an option type spelled "separator"
                // falls through to the default branch and returns false.
                case "seperator":
                    // A separator item carries no display name or action address.
                    optionItem = new SeparatorOptionItem();
                    break;

                // Refresh has no action address; only the display name is copied across.
                case "refresh":
                    // The display name is copied as it stands, here and in every other case that
                    // sets one, so a null or empty name reaches the item unchanged.
                    optionItem = new RefreshOptionItem
                                     {
                                        DisplayName = option.DisplayName
                                     };
                    break;

                // Action addresses that end in a segment are built by appending itemId as the last
                // segment. For an itemId of 42 this gives
                // "/zenvalix/options/catalog/createproduct/42". A null itemId adds nothing, so the
                // address ends in a bare slash.
                case "createproduct":
                    // itemId is concatenated with no encoding, so any slash inside it becomes
                    // extra path segments. An itemId of "a/b" gives ".../createproduct/a/b".
                    optionItem = new CreateOptionItem
                    {
                        DisplayName = option.DisplayName,
                        ActionUrl = "/zenvalix/options/catalog/createproduct/" + itemId
                    };
                    break;

                // Creating a catalog group takes no item id, because the address is fixed.
                case "createproductcataloggroup":
                    optionItem = new CreateOptionItem
                                      {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "/zenvalix/options/catalog/createproductcataloggroup"
                                      };
                    break;

                // This key also appends itemId. A call with itemId "5" gives
                // ".../catalog/createproductcatalog/5", while the catalog group address above
                // ignores both ids.
                case "createproductcatalog":
                    optionItem = new CreateOptionItem
                    {
                        DisplayName = option.DisplayName,
                        ActionUrl = "/zenvalix/options/catalog/createproductcatalog/" + itemId
                    };
                    break;

                // The category address follows the same pattern as createproduct, with itemId as
                // its final segment.
                case "createcategory":
                    optionItem = new CreateOptionItem
                                      {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "/zenvalix/options/catalog/createcategory/" + itemId
                                      };
                    break;

                // A child category is created under the address for the id passed in, so itemId
                // "9" gives ".../createchildcategory/9".
                case "createchildcategory":
                    optionItem = new CreateOptionItem
                                      {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "/zenvalix/options/catalog/createchildcategory/" + itemId
                                      };
                    break;
                // The campaign options are grouped under the marketing segment rather than
                // catalog.
                case "createcampaign":
                    // The campaign address is fixed and ignores both ids. It keeps the leading
                    // slash, like the catalog addresses above.
                    optionItem = new CreateOptionItem
                                      {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "/zenvalix/options/marketing/createcampaign"
                                      };
                    break;

                // This address and those that follow have no leading slash, unlike the catalog
                // ones above, so the two groups are not written in the same form.
                case "createcampaignitem":
                    // Unlike createcampaign, this key appends itemId. An itemId of "12" gives
                    // "zenvalix/options/marketing/createcampaignitem/12".
                    optionItem = new CreateOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/marketing/createcampaignitem/" + itemId
                                      };
                    break;

                // The options under settings are sorted into catalog, orders, email and
                // definitions segments, and each address takes its segment from that grouping.
                case "createpricegroup":
                    // The price group address is fixed, so every node that offers this option
                    // produces the same address whatever ids are passed.
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/catalog/createpricegroup"
                                      };
                    break;

                case "createproductrelationtype":
                    // This address sits under the settings catalog segment, not under the
                    // top-level catalog segment used by the product keys.
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/catalog/createproductrelationtype"
                                      };
                    break;

                // The orders keys from here through createordernumbers all build fixed addresses,
                // with no id appended.
                case "createshippingmethod":
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/createshippingmethod"
                                      };
                    break;

                // The payment method address is fixed, like the shipping method one, and both ids
                // are ignored.
                case "createpaymentmethod":
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/createpaymentmethod"
                                      };
                    break;

                // Countries are created through the orders segment, with a fixed address.
                case "createcountry":
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/createcountry"
                                      };
                    break;

                // The currency address is fixed and also sits under the orders segment.
                case "createcurrency":
                    optionItem = new CreateOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/createcurrency"
                                      };
                    break;

                // This create key is plural, "createordernumbers", while the delete key further
                // down is "deleteordernumber". An option has to carry each spelling exactly as
                // written.
                case "createordernumbers":
                    optionItem = new CreateOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/createordernumbers"
                                      };
                    break;

                // The email keys build fixed addresses under the email segment. The matching
                // delete address adds a profiles segment.
                case "createemailprofile":
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/email/createemailprofile"
                                      };
                    break;

                // The email type address is fixed, so both ids are ignored.
                case "createemailtype":
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/email/createemailtype"
                                      };
                    break;

                // A product definition is created through a fixed address, while the dynamic
                // variant below appends itemId.
                case "createproductdefinition":
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/createproductdefinition"
                                      };
                    break;

                case "createdynamicproductdefinition":
                    // itemId becomes the last segment here. For itemId "4" the address is
                    // ".../definitions/createdynamicproductdefinition/4".
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/createdynamicproductdefinition/" + itemId
                                      };
                    break;

                // The datatype address is fixed. The three definition keys after it each append
                // itemId.
                case "createdatatype":
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/createdatatype"
                                      };
                    break;

                case "createproductdefinitionfield":
                    // The field is created under the id passed as itemId, so "8" gives
                    // ".../createproductdefinitionfield/8".
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/createproductdefinitionfield/" + itemId
                                      };
                    break;

                case "createdynamicproductdefinitionfield":
                    // This key is spelled in full with "product", unlike
                    // "deletedynamicdefinitionfield" further down, which takes two ids.
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/createdynamicproductdefinitionfield/" + itemId
                                      };
                    break;

                case "createdatatypeenum":
                    // An enum is created under the datatype id passed as itemId. The delete
                    // address for enums adds a datatypes segment.
                    optionItem = new CreateOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/createdatatypeenum/" + itemId
                                      };
                    break;

                // Every delete key from here down appends at least itemId, so a null itemId leaves
                // the address ending in a bare slash.
                case "deleteproductcatalog":
                    optionItem = new DeleteOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "/zenvalix/options/catalog/deleteproductcatalog/" + itemId
                                      };
                    break;

                // Deleting a catalog group appends itemId, while creating one ignores it.
                case "deleteproductcataloggroup":
                    optionItem = new DeleteOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "/zenvalix/options/catalog/deleteproductcataloggroup/" + itemId
                                      };
                    break;

                // This key is "deleteproductcategory", not a "deletecategory" counterpart of
                // "createcategory". It must be matched exactly as written.
                case "deleteproductcategory":
                    optionItem = new DeleteOptionItem
                                      {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "/zenvalix/options/catalog/deleteproductcategory/" + itemId
                                      };
                    break;

                // The product address takes itemId as its last segment, like createproduct, but
                // builds a DeleteOptionItem instead.
                case "deleteproduct":
                    optionItem = new DeleteOptionItem
                                      {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "/zenvalix/options/catalog/deleteproduct/" + itemId
                                      };
                    break;

                // Unlike createcampaign, this address appends itemId and has no leading slash.
                // itemId "6" gives "zenvalix/options/marketing/deletecampaign/6".
                case "deletecampaign":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/marketing/deletecampaign/" + itemId
                                      };
                    break;

                // This address takes two trailing segments, itemId and then itemContextId. For ids
                // 7 and 3 it gives ".../deletecampaignitem/7/3". Both ids have to be supplied by
                // the caller.
                case "deletecampaignitem":
                    // A null itemContextId drops only the last segment, so ids 7 and null give
                    // ".../deletecampaignitem/7/". With both null the address ends in
                    // "deletecampaignitem//".
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/marketing/deletecampaignitem/" + itemId + "/" + itemContextId
                                      };
                    break;

                // The price group is deleted by id, although it was created through a fixed
                // address.
                case "deletepricegroup":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/catalog/deletepricegroup/" + itemId
                                      };
                    break;

                // The option type and the address both spell this "relationstype", which differs
                // from "createproductrelationtype" above. Each key must match exactly as written
                // here.
                case "deleteproductrelationstype":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/catalog/deleteproductrelationstype/" + itemId
                                      };
                    break;

                // The orders delete keys from here through deleteordernumber each take itemId as
                // their single trailing segment.
                case "deleteshippingmethod":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/deleteshippingmethod/" + itemId
                                      };
                    break;

                case "deletepaymentmethod":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/deletepaymentmethod/" + itemId
                                      };
                    break;

                // The country is deleted by the id passed in, so "31" gives
                // ".../orders/deletecountry/31".
                case "deletecountry":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/orders/deletecountry/" + itemId
                                      };
                    break;

                case "deletecurrency":
                    optionItem = new DeleteOptionItem
                                     {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "zenvalix/options/settings/orders/deletecurrency/" + itemId
                                     };
                    break;
                // The singular key "deleteordernumber" builds a singular address segment to match.
                case "deleteordernumber":
                    optionItem = new DeleteOptionItem
                                      {
                                        DisplayName = option.DisplayName,
                                        ActionUrl = "zenvalix/options/settings/orders/deleteordernumber/" + itemId
                                      };
                    break;

                // Deleting an email profile adds a "profiles" segment that the create address
                // lacks.
                case "deleteemailprofile":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/email/profiles/deleteemailprofile/" + itemId
                                      };
                    break;

                // Deleting an email type appends itemId, and its path has no profiles segment,
                // unlike deleteemailprofile above.
                case "deleteemailtype":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/email/deleteemailtype/" + itemId
                                      };
                    break;

                // The product definition is deleted through its id, with itemId as the final
                // segment.
                case "deleteproductdefinition":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/deleteproductdefinition/" + itemId
                                      };
                    break;

                // This key is "deletedefinitionfield", not a delete form of
                // "createproductdefinitionfield". Its address appends itemId only.
                case "deletedefinitionfield":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/deletedefinitionfield/" + itemId
                                      };
                    break;

                // The dynamic definition is deleted by itemId, following the same pattern as its
                // create address.
                case "deletedynamicproductdefinition":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/deletedynamicproductdefinition/" + itemId
                                      };
                    break;

                // As with deleting a campaign item, this address ends in both itemId and
                // itemContextId.
                case "deletedynamicdefinitionfield":
                    // For ids 2 and 5 this gives ".../deletedynamicdefinitionfield/2/5". Swapping
                    // the arguments swaps the two segments, because the order is fixed here.
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/deletedynamicdefinitionfield/" + itemId + "/" + itemContextId
                                      };
                    break;

                // The datatype is deleted by itemId, while createdatatype ignores the ids.
                case "deletedatatype":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/deletedatatype/" + itemId
                                      };
                    break;

                // Deleting a datatype enum adds a "datatypes" segment that the create address
                // lacks.
                case "deletedatatypeenum":
                    optionItem = new DeleteOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/datatypes/deletedatatypeenum/" + itemId
                                      };
                    break;

                // Prioritize and sort options both produce a SortOptionItem, and only the address
                // differs between them.
                case "prioritizecampaigns":
                    // This sort address is fixed, keeps the leading slash and ignores both ids.
                    optionItem = new SortOptionItem
                                     {
                                         DisplayName = option.DisplayName,
                                         ActionUrl = "/zenvalix/options/marketing/prioritizecampaigns"
                                     }; 
                    break;

                // The catalog sort keys from here through sortproducts keep the leading slash and
                // append itemId. For "3" this gives ".../catalog/sortcatalogs/3".
                case "sortcatalogs":
                    optionItem = new SortOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "/zenvalix/options/catalog/sortcatalogs/" + itemId
                                      };
                    break;

                // Root categories are sorted under the id passed as itemId, with the same catalog
                // path.
                case "sortrootcategories":
                    optionItem = new SortOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "/zenvalix/options/catalog/sortrootcategories/" + itemId
                                      };
                    break;
                
                // Child categories are sorted under the id passed in, so "14" gives
                // ".../sortchildcategories/14".
                case "sortchildcategories":
                    optionItem = new SortOptionItem
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "/zenvalix/options/catalog/sortchildcategories/" + itemId
                                      };
                    break;
                
                // The products sort address appends itemId under the catalog segment, like the
                // other catalog sorts.
                case "sortproducts":
                    optionItem = new SortOptionItem
                                     {
                                         DisplayName = option.DisplayName,
                                         ActionUrl = "/zenvalix/options/catalog/sortproducts/" + itemId
                                     };
                    break;

                // Unlike prioritizecampaigns, this address has no leading slash and appends
                // itemId.
                case "prioritizecampaignitems":
                    optionItem = new SortOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/marketing/prioritizecampaignitems/" + itemId
                                      };
                    break;

                // The sort addresses for definitions use a "definitions/definitions" or
                // "definitions/productdefinitions" path, which is deeper than the create and
                // delete ones.
                case "sortdefinitionfields":
                    optionItem = new SortOptionItem
                                     {
                                         DisplayName = option.DisplayName,
                                         ActionUrl = "zenvalix/options/settings/definitions/definitions/sortdefinitionfields/" + itemId
                                     };
                    break;

                // This address and sortproductdefinitionrelations use the productdefinitions
                // subpath, while the two plain keys use definitions/definitions.
                case "sortproductdefinitionfields":
                    optionItem = new SortOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/productdefinitions/sortproductdefinitionfields/" + itemId
                                      };
                    break;

                // Relations are sorted under the definitions/definitions subpath, with itemId
                // appended.
                case "sortdefinitionrelations":
                    optionItem = new SortOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/definitions/sortdefinitionrelations/" + itemId
                                      };
                    break;

                // For itemId "10" this gives
                // ".../productdefinitions/sortproductdefinitionrelations/10".
                case "sortproductdefinitionrelations":
                    optionItem = new SortOptionItem 
                                      {
                                          DisplayName = option.DisplayName,
                                          ActionUrl = "zenvalix/options/settings/definitions/productdefinitions/sortproductdefinitionrelations/" + itemId
                                      };
                    break;

                // Any key not listed, including a null OptionType, lands here with optionItem
                // still null from the assignment before the switch. Callers therefore have to
                // check the bool before using the item.
                default:
                    return false; // must return invalid option type
            }

            // It is reached only after one of the cases above has assigned optionItem.
            return true;
        }
    }
}
