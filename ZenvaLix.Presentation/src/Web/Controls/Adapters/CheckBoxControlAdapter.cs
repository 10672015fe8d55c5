/*
 * Reads a CheckBox's Checked state as a boxed bool. Any other control gives null instead of a
 * value.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{      
	public class CheckBoxControlAdapter : IControlAdapter 
	{
		public bool Adapts(Control control)
		{
			return control is CheckBox;
		}

		public object GetValue(Control control)
		{
			var editor = control as CheckBox;
			return editor == null ? null : (object)editor.Checked;
		}
	}
}
