/*
 * Sends every delete option of the shown entity trees to Umbraco's own ActionDelete rather than to
 * a custom action. Supports accepts a fixed set of twenty option type names. GetAction returns the
 * same ActionDelete instance for all of them, so the context menu shows one delete entry whatever
 * the entity.
 */
using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing the <see cref="ActionDelete"/> to the context menu
    /// </summary>
    public class DeleteOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            // Each comparison is an exact, case-sensitive string match, so DeleteCountry would not
            // be supported; adding a deletable entity means adding its option name here.
            return type.OptionType == "deleteproductcategory"
                   || type.OptionType == "deleteproductcataloggroup"
                   || type.OptionType == "deleteproductcatalog"
                   || type.OptionType == "deletecampaignitem"
                   || type.OptionType == "deletecampaign"
                   || type.OptionType == "deletepricegroup"
                   || type.OptionType == "deleteshippingmethod"
                   || type.OptionType == "deletepaymentmethod"
                   || type.OptionType == "deletecountry"
                   || type.OptionType == "deletecurrency"
                   || type.OptionType == "deleteordernumber"
                   || type.OptionType == "deleteemailprofile"
                   || type.OptionType == "deleteemailtype"
                   || type.OptionType == "deleteproductdefinition"
                   || type.OptionType == "deletedynamicproductdefinition"
                   || type.OptionType == "deletedatatypeenum"
                   || type.OptionType == "deletedatatype"
                   || type.OptionType == "deletedynamicdefinitionfield"
                   || type.OptionType == "deletedefinitionfield"
                   || type.OptionType == "deleteproductrelationstype";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            // Returns the same instance for all twenty option types; the type argument is not
            // read.
            return ActionDelete.Instance;
        }
    }
}
