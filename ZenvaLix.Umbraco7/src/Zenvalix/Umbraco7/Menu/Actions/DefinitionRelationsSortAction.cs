/*
 * Singleton context-menu action that opens a modal sort dialog for the parent definitions of the
 * right-clicked definition. JsSource defines the JavaScript function named by JsFunctionName, so
 * the two strings must stay identical.
 */
using System.Text;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Menu.Actions
{
	/// <summary>
	/// Responsible for sorting the parent definitions of a definition
	/// </summary>
    public class DefinitionRelationsSortAction : AbstractSortAction, IAction
	{
		/// <summary>
		/// No constructor is declared, so the public default constructor still lets other instances
		/// exist beside this one.
		/// </summary>
		private static readonly DefinitionRelationsSortAction instance = new DefinitionRelationsSortAction();

		public static DefinitionRelationsSortAction Instance
		{
			get { return instance; }
		}

		public char Letter
		{
			// The letter must not collide with any other action's letter.
			get { return '¿'; }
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
			get { return "sortDefinitionRelations()"; }
		}

		public string JsSource
		{
			get
			{
				var result = new StringBuilder();
				result.AppendLine("function sortDefinitionRelations(){");
                // Only the node id is sent, with no mode parameter, unlike the shared definition
                // fields sort page.
                result.AppendLine("UmbClientMgr.openModalWindow('/umbraco/Zenvalix/settings/definitions/SortDefinitionRelations.aspx?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort',true,600,450);");
				result.AppendLine("}");

				return result.ToString();
			}
		}
	}
}
