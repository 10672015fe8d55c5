/*
 * Maps the "sortproductdefinitionrelations" node option to
 * ProductDefinitionRelationsSortAction.Instance, whose script opens the modal sort page for the
 * selected node.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class ProductDefinitionRelationsSortOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "sortproductdefinitionrelations";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return ProductDefinitionRelationsSortAction.Instance;
		}
    }
}
