/*
 * Routes every delete-style node option to Umbraco's built-in ActionDelete, so all deletion menu
 * items share one action. Supports matches the option type exactly and case-sensitively against a
 * fixed list.
 */
using ZenvaLix.Tree;
using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class DeleteOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			// A new deletable entity needs its option string added here. The strings must equal
			// exactly what the tree nodes carry, since a near-miss spelling is simply unsupported.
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
			return ActionDelete.Instance;
		}
	}
}
