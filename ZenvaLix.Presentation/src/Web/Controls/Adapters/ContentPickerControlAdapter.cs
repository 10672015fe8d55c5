/*
 * Extracts the value a ZenvaLixContentPicker keeps in a HiddenField child and passes it through
 * the injected TextSanitizer before returning it.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
	public class ContentPickerControlAdapter : IControlAdapter
	{
		[Mandatory]
		public ITextSanitizer TextSanitizer { get; set; }

		public bool Adapts(Control control)
		{
			// Supports only ZenvaLixContentPicker; the value is read from a child control.
			return control is ZenvaLixContentPicker;
		}

		public object GetValue(Control control)
		{
			var contentPicker = control as ZenvaLixContentPicker;
			// The cast and index assume a picker whose second child, at index 1, is a HiddenField,
			// so callers check Adapts first.
			return TextSanitizer.SanitizeInput( ((HiddenField)contentPicker.Controls[1]).Value) ;
		}
	}
}
