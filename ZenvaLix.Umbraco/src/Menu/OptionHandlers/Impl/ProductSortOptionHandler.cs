/*
 * Maps the "sortproducts" node option, matched case-sensitively, to the shared ProductSortAction
 * instance.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class ProductSortOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "sortproducts";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return ProductSortAction.Instance;
		}
    }
}
