using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
	/// <summary>
	/// Reads the image picked in a ZenvaLixImagePicker (ImagePickerControlFactory's editor of media properties): the id
	/// posted in its hidden field.
	/// </summary>
	public class ImagePickerControlAdapter : IControlAdapter
	{
		[Mandatory]
		public ITextSanitizer TextSanitizer { get; set; }

		public bool Adapts(Control control)
		{
			return control is ZenvaLixImagePicker;
		}

		public object GetValue(Control control)
		{
			return TextSanitizer.SanitizeInput(((HiddenField)control.Controls[1]).Value);
		}
	}
}
