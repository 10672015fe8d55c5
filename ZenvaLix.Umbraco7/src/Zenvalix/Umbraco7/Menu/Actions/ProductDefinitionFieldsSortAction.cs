/*
 * Supplies the context-menu action that opens the field sort dialog for a product definition.
 * JsSource returns a script that defines sortProductDefinitionFields. That function opens
 * SortDefinitionFields.aspx in a modal window for the selected tree node, and JsFunctionName is
 * the matching call.
 */
using System.Text;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Menu.Actions
{
	/// <summary>
	/// Responsible for sorting the fields of a product definition
	/// </summary>
    public class ProductDefinitionFieldsSortAction : AbstractSortAction, IAction
	{
		private static readonly ProductDefinitionFieldsSortAction instance = new ProductDefinitionFieldsSortAction();

		public static ProductDefinitionFieldsSortAction Instance
		{
			get { return instance; }
		}

		public char Letter
		{
			get { return 'ó'; }
		}

		public string Alias
		{
			get
			{
				return "sort";
			}
		}

		public string JsFunctionName
		{
			get { return "sortProductDefinitionFields()"; }
		}

		public string JsSource
		{
			get
			{
				var result = new StringBuilder();
				result.AppendLine("function sortProductDefinitionFields(){");
                // Same page as the plain definition field sort, told apart only by mode=0; the
                // path is fixed, not resolved.
                result.AppendLine("UmbClientMgr.openModalWindow('/umbraco/Zenvalix/settings/definitions/SortDefinitionFields.aspx?id=' + UmbClientMgr.mainTree().getActionNode().nodeId + '&mode=0', 'Sort',true,600,450);");
				result.AppendLine("}");

				return result.ToString();
			}
		}
	}
}
