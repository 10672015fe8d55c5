using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// A text box for a number property.
	/// </summary>
	public class NumberControl : TextBox
	{
	}
}
