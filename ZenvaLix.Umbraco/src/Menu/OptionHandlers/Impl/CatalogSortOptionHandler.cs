/*
 * Maps the "sortcatalogs" node option, matched case-sensitively, to the shared
 * ProductCatalogSortAction instance.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class CatalogSortOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "sortcatalogs";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return ProductCatalogSortAction.Instance;
		}
	}
}
