/*
 * Maps the generic "create" option and the entity-specific create options to the standard create
 * action, so every listed entry gets the same create menu item. The option type is the only thing
 * that decides a match.
 */
using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing the <see cref="ActionNew"/> to the context menu
    /// </summary>
    public class CreateOptionHandler : IOptionHandler
    {
        /// <summary>
        /// Each comparison is an exact, case-sensitive string match, so "CreateCategory" is
        /// unsupported. A null option throws when OptionType is read.
        /// </summary>
        public bool Supports(ITreeNodeOption type)
        {
            // Every listed type maps to the standard create action; an option type missing here is
            // unsupported and makes the aggregator throw.
            return type.OptionType == "create"
                || type.OptionType == "createcategory"
                || type.OptionType == "createproductcatalog"
                || type.OptionType == "createproductcataloggroup"
                || type.OptionType == "createpricegroup"
			  	|| type.OptionType == "createproductrelationtype"
                || type.OptionType == "createcampaignitem"
				|| type.OptionType == "createcampaign"
                || type.OptionType == "createshippingmethod"
                || type.OptionType == "createpaymentmethod"
                || type.OptionType == "createcountry"
                || type.OptionType == "createcurrency"
                || type.OptionType == "createordernumbers" 
                || type.OptionType == "createemailprofile"
                || type.OptionType == "createemailtype"
                || type.OptionType == "createproductdefinition" 
                || type.OptionType == "createdynamicproductdefinition"
                || type.OptionType == "createdatatype"
                || type.OptionType == "createproductdefinitionfield"
                || type.OptionType == "createdynamicproductdefinitionfield"
                || type.OptionType == "createdatatypeenum";
        }

        /// <summary>
        /// Returns the shared ActionNew instance for any option without calling Supports, so
        /// callers such as the aggregator must check support first.
        /// </summary>
        public IAction GetAction(ITreeNodeOption type)
        {
            return ActionNew.Instance;
        }
    }
}
