using System.Web;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using System.Web.UI.WebControls;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls
{
	/// <summary>
	/// This Control overides the RenderControl of an image button. 
	/// The RenderControl method renders the image button, but also 
	/// renders a div and a label with a reference to the button.
	/// </summary>
	public class LabeledImageButton : ImageButton
	{
        /// <summary>
        /// Wraps the button in a div and follows it with a label that points at it. The save image
        /// gets the save-* classes and any other image gets the secondary-* classes.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            if (ImageUrl == "{0}images/save.gif".FormatWith(ZenvaLixUtility.GetZenvaLixRoot()))
                writer.Write("<div class='save-button-wrapper'>");
            else
                writer.Write("<div class='secondary-button-wrapper'>");

            // Puts UniqueID on the rendered input, so the label's for attribute, which uses the
            // same UniqueID, refers to it.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, UniqueID);

            base.RenderControl(writer);

            // The label text comes from CommandName, so CommandName sets the visible caption.
            if (ImageUrl == "{0}images/save.gif".FormatWith(ZenvaLixUtility.GetZenvaLixRoot()))
                writer.Write("<label class=\"save-button-label\" for=\"{0}\">{1}</label>", UniqueID, CommandName);
            else
                writer.Write("<label class=\"secondary-button-label\" for=\"{0}\">{1}</label>", UniqueID, CommandName);

            writer.Write("</div>");
        }
	}
}
