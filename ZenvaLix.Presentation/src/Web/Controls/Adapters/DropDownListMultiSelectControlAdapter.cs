/*
 * Joins every selected value of a MultiSelectDropDownList into one pipe-delimited string, so A and
 * B become "A|B", and sanitizes the result. Other controls give null.
 */
using System.Web.UI;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
	public class DropDownListMultiSelectControlAdapter : IControlAdapter 
	{
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

		public bool Adapts(Control control)
		{
			return control is MultiSelectDropDownList;
		}

		public object GetValue(Control control)
		{
			var editor = control as MultiSelectDropDownList;
			// The "|" separator matches the split in DropDownListMultiSelectControlFactory, which
			// rebuilds the selection from this text.
			return editor == null ? null : TextSanitizer.SanitizeInput(string.Join("|", editor.GetSelectedValues()));
		}
	}
}
