/*
 * Renders a validation summary with preset styling and collects the messages of failing validators
 * in its ValidationGroup. Render first decides whether the browser is uplevel. It then shows
 * design-time placeholder messages, writes nothing when disabled, or asks GetErrorMessages for the
 * current messages. The outer tag is written when errors are shown or when rendering uplevel, and
 * in the uplevel case with no errors it is hidden.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
    /// <summary>
    /// Summary for validation of input.
    /// </summary>
    public class SimpleValidationSummary : ValidationSummary
    {
        /// <summary>
        /// Set at the start of each Render from GetRenderUpLevel and forced to false in design
        /// mode; it decides whether a tag with no errors is still written.
        /// </summary>
        private bool renderUplevel;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleValidationSummary"/> class.
        /// </summary>
        public SimpleValidationSummary() : base()
        {
            // Defaults applied to every instance: the error CSS class, a 16-pixel font, padding
            // and margin in an inline style, and a fixed text color.
            this.CssClass = "error";
            Font.Size = new FontUnit(new Unit(16.0, UnitType.Pixel));
            Attributes.Add("style", "padding-top: 8px; padding-bottom: 5px; margin: 10px;");
            ForeColor = System.Drawing.Color.FromArgb(138, 31, 17);
        }

        /// <summary>
        /// Gets a value indicating whether [render up level].
        /// </summary>
        /// <value><c>true</c> if [render up level]; otherwise, <c>false</c>.</value>
        protected bool GetRenderUpLevel()
        {
            Page page = this.Page;
            // Uplevel requires client script to be enabled, a browser W3C DOM major version of at
            // least 1 and ECMAScript 1.2 or higher, so ECMAScript 1.1 gives false; Page must
            // already be set here.
            return (EnableClientScript && page.Request.Browser.W3CDomVersion.Major >= 1 &&
                    (page.Request.Browser.EcmaScriptVersion.CompareTo(new System.Version(1, 2)) >= 0));
        }

        /// <summary>
        /// Renders the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="writer"/> is null.
        /// </exception>
        protected override void Render(HtmlTextWriter writer)
        {
            renderUplevel = GetRenderUpLevel();
            string[] errorMessages;
            bool validateInError;
            // In the designer, two fixed placeholder messages are shown as if in error, and
            // uplevel rendering is turned off.
            if (this.DesignMode)
            {
                errorMessages = new string[2] { "ValSummary_error_message_1", "ValSummary_error_message_2" };
                validateInError = true;
                renderUplevel = false;
            }
            else
            {
                // A disabled summary returns before writing anything, not even an empty tag.
                if (!this.Enabled)
                {
                    return;
                }

                bool inError = false;
                errorMessages = GetErrorMessages(out inError);

                // Messages appear only when ShowSummary is on and some validator failed; with no
                // errors on an uplevel browser, the tag is styled display:none rather than left
                // out.
                validateInError = ShowSummary && inError;
                if (!validateInError && renderUplevel)
                {
                    this.Style["display"] = "none";
                }
            }

            if (this.Page != null)
            {
                this.Page.VerifyRenderingInServerForm(this);
            }

            // For example, uplevel with no errors writes an empty hidden tag, while downlevel with
            // no errors writes nothing at all.
            bool writeTag = renderUplevel || validateInError;
            if (writeTag)
            {
                this.RenderBeginTag(writer);
            }

            if (validateInError)
            {
                string headerTerminator, listStart, messageStart, messageTerminator, summaryTerminator;
                switch (this.DisplayMode)
                {
                    case ValidationSummaryDisplayMode.List:
                        headerTerminator = "b";
                        listStart = string.Empty;
                        messageStart = string.Empty;
                        messageTerminator = "b";
                        summaryTerminator = string.Empty;
                        break;
                    case ValidationSummaryDisplayMode.SingleParagraph:
                        headerTerminator = " ";
                        listStart = string.Empty;
                        messageStart = string.Empty;
                        messageTerminator = " ";
                        summaryTerminator = "b";
                        break;
                    // BulletList, the remaining display mode, takes this branch with list and item
                    // tags.
                    default:
                        headerTerminator = string.Empty;
                        listStart = "<ul>";
                        messageStart = "<li>";
                        messageTerminator = "</li>";
                        summaryTerminator = "</ul>";
                        break;
                }

                if (this.HeaderText.Length > 0)
                {
                    writer.Write(this.HeaderText);
                    WriteBreakIfPresent(writer, headerTerminator);
                }
                // Null here means no failing validator had a message, such as when every message
                // was left blank, so only the header can appear.
                if (errorMessages != null)
                {
                    writer.Write(listStart);
                    for (int index = 0; index < errorMessages.Length; ++index)
                    {
                        writer.Write(messageStart);
                        writer.Write(errorMessages[index]);
                        WriteBreakIfPresent(writer, messageTerminator);
                    }
                    WriteBreakIfPresent(writer, summaryTerminator);
                }
            }
            if (writeTag)
            {
                this.RenderEndTag(writer);
            }
        }

        private void WriteBreakIfPresent(HtmlTextWriter writer, string terminator)
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        #region ValidationSummary internals

        /// <summary>
        /// Collects error-messages from validators.
        /// </summary>
        /// <param name="inError">if set to <c>true</c> [in error].</param>
        /// <returns></returns>
        internal string[] GetErrorMessages(out bool inError)
        {
            string[] errorMessages = null;
            inError = false;
            int messageCount = 0;

            ValidatorCollection validators = this.Page.GetValidators(ValidationGroup);
            
            // In the first pass, any invalid validator sets inError, but only those with a
            // non-empty ErrorMessage are counted, so the array can be sized exactly. For example,
            // three validators with two invalid, one of them with an empty message, give inError
            // true and messageCount 1.
            for (int index = 0; index < validators.Count; ++index)
            {
                IValidator validator = validators[index];
                if (!validator.IsValid)
                {
                    inError = true;
                    if (validator.ErrorMessage.Length != 0)
                    {
                        ++messageCount;
                    }
                }
            }

            if (messageCount != 0)
            {
                errorMessages = new string[messageCount];
                int messageIndex = 0;
                // The second pass fills the array in validator order with the same filter as the
                // count, so messageIndex ends equal to messageCount.
                for (int index = 0; index < validators.Count; ++index)
                {
                    IValidator validator = validators[index];
                    if (!validator.IsValid && validator.ErrorMessage != null && validator.ErrorMessage.Length != 0)
                    {
                        errorMessages[messageIndex] = String.Copy(validator.ErrorMessage);
                        ++messageIndex;
                    }
                }
            }
            // Returns null rather than an empty array when no message was collected, and Render
            // checks for this.
            if (errorMessages == null)
            {
                return null;
            }

            return errorMessages;
        }

        #endregion
    }
}
