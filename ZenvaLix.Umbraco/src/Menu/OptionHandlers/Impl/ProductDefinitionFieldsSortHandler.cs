/*
 * Maps the "sortproductdefinitionfields" node option to the shared
 * ProductDefinitionFieldsSortAction instance; this handler supports no other option string.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class ProductDefinitionFieldsSortHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "sortproductdefinitionfields";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return ProductDefinitionFieldsSortAction.Instance;
		}
    }
}
