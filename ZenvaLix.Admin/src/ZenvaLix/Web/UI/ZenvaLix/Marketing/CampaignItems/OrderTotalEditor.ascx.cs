/*
 * Declares two text boxes and one drop-down list, with no behavior defined.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.CampaignItems
{
	using System.Web.UI.WebControls;

	public class OrderTotalEditor
	{
	    protected TextBox OrderTotalTextBox;
	    protected TextBox AwardValueTextBox;
	    protected DropDownList AwardDropDownList;
	}
}
