/*
 * Supplies one shared context-menu action whose script opens a 600 by 450 modal sort dialog for
 * the selected tree node. Its icon comes from the shared sort base type.
 */
using System.Text;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Menu.Actions
{
	/// <summary>
	/// Responsible for sorting the parent definitions of a product definition
	/// </summary>
    public class ProductDefinitionRelationsSortAction : AbstractSortAction, IAction
	{
		private static readonly ProductDefinitionRelationsSortAction instance = new ProductDefinitionRelationsSortAction();

		public static ProductDefinitionRelationsSortAction Instance
		{
			get { return instance; }
		}

		public char Letter
		{
			// The letter must not collide with any other action's letter.
			get { return 'ß'; }
		}

		public string Alias
		{
			get
			{
				return "Sort Parent Definitions";
			}
		}

		public string JsFunctionName
		{
			// This name must match the function declared in JsSource, or the menu calls a function
			// that does not exist.
			get { return "sortProductDefinitionRelations()"; }
		}

		public string JsSource
		{
			get
			{
				var result = new StringBuilder();
				result.AppendLine("function sortProductDefinitionRelations(){");
                // The raw nodeId of the right-clicked node is appended as the id query value. The
                // true argument and the two numbers are passed straight to openModalWindow.
                result.AppendLine("UmbClientMgr.openModalWindow('/umbraco/Zenvalix/settings/definitions/SortProductDefinitionRelations.aspx?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort',true,600,450);");
				result.AppendLine("}");

				return result.ToString();
			}
		}
	}
}
