/*
 * Reads the SelectedValue of a DropDownList, meaning the chosen item's value rather than its
 * display text, and sanitizes it as input. Other controls give null.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
	public class DropDownListControlAdapter : IControlAdapter 
	{
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

		public bool Adapts(Control control)
		{
			return control is DropDownList;
		}

		public object GetValue(Control control)
		{
			var editor = control as DropDownList;
			return editor == null ? null : TextSanitizer.SanitizeInput(editor.SelectedValue);
		}
	}
}
