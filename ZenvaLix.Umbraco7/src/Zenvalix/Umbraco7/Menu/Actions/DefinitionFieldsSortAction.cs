/*
 * Supplies the single context-menu action that opens the definition field sort dialog. JsSource
 * returns a script that defines sortDefinitionFields. That function opens
 * SortDefinitionFields.aspx in a modal window for the selected tree node, and JsFunctionName is
 * the matching call.
 */
using System.Text;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Menu.Actions
{
	/// <summary>
	/// Responsible for sorting the fields of a definition.
	/// </summary>
    public class DefinitionFieldsSortAction : AbstractSortAction, IAction
	{
		private static readonly DefinitionFieldsSortAction instance = new DefinitionFieldsSortAction();

		public static DefinitionFieldsSortAction Instance
		{
			get { return instance; }
		}

		private DefinitionFieldsSortAction()
		{
		}

		public char Letter
		{
			get { return 'í'; }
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
			get { return "sortDefinitionFields()"; }
		}

		public string JsSource
		{
			get
			{
				var result = new StringBuilder();
				result.AppendLine("function sortDefinitionFields(){");
                // This path is written out in full, not resolved. mode=1 is what separates this
                // dialog from the product definition variant, which opens the same page with
                // mode=0.
                result.AppendLine("UmbClientMgr.openModalWindow('/umbraco/Zenvalix/settings/definitions/SortDefinitionFields.aspx?id=' + UmbClientMgr.mainTree().getActionNode().nodeId + '&mode=1', 'Sort',true,600,450);");
				result.AppendLine("}");

				return result.ToString();
			}
		}
	}
}
