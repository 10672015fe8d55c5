/*
 * Maps both the "sortchildcategories" and "sortrootcategories" node options to the one
 * CategorySortAction instance, so root and child category sorting use the same action.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class CategorySortOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "sortchildcategories" || type.OptionType == "sortrootcategories";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return CategorySortAction.Instance;
		}
	}
}
