using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
	/// <summary>
	/// Reads the text of the text editors (short, long and rich text, numbers); adapters of more specific text boxes, such
	/// as the date pickers, come after it in the list and take precedence.
	/// </summary>
	public class TextBoxControlAdapter : IControlAdapter
	{
		public bool Adapts(Control control)
		{
			return control is TextBox;
		}

		public object GetValue(Control control)
		{
			return ((TextBox)control).Text;
		}
	}
}
