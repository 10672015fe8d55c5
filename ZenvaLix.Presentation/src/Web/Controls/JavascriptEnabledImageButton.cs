/*
 * Renders an image button inside a div, styled as a save button when its image is the root's
 * images/save.gif and as a secondary button otherwise, then adds a label showing CommandName.
 */
namespace ZenvaLix.Presentation.Web.Controls
{
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class JavascriptEnabledImageButton : ImageButton
    {
        public override void RenderControl(HtmlTextWriter writer)
        {
            if (ImageUrl == ZenvaLixUtility.GetZenvaLixRoot() + "images/save.gif")
            {
                // save button
                writer.Write("<div class='save-button-wrapper'>");
            }
            else
            {
                // secondary button
                writer.Write("<div class='secondary-button-wrapper'>");
            }

            // The queued id goes on the tag the base class renders next, so the button's id is
            // UniqueID, matching the label's for attribute.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, UniqueID);

            base.RenderControl(writer);

            // The label follows the button directly, so $(this).prev() in its onclick clicks that
            // button.
            if (ImageUrl == ZenvaLixUtility.GetZenvaLixRoot() + "images/save.gif")
            {
                // save button
                writer.Write("<label class=\"save-button-label\" for=\"{0}\" onclick=\"$(this).prev().click()\">{1}</label>", UniqueID, base.CommandName);
            }
            else
            {
                // secondary button
                writer.Write("<label class=\"secondary-button-label\" onclick=\"$(this).prev().click()\" for=\"{0}\">{1}</label>", UniqueID, base.CommandName);
            }

            writer.Write("</div>");
        }
    }
}
