/*
 * Routes every create-style node option to Umbraco's built-in ActionNew, so all creation menu
 * items share one action whatever the entity type. Supports does exact, case-sensitive comparisons
 * against a fixed list of option strings.
 */
using ZenvaLix.Tree;
using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class CreateOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			// A new creatable entity needs its option string added here. A string that is not
			// listed is left to other handlers, and OptionAggregator.GetAction throws if no
			// handler accepts it.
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

		public IAction GetAction(ITreeNodeOption type)
		{
			return ActionNew.Instance;
		}
	}
}
