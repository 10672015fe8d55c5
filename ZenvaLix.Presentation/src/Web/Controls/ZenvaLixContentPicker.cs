using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Content;

namespace ZenvaLix.Presentation.Web.Controls
{
    /// <summary>
    /// Generates the div in which the tiny-mce thingy later will be inserted and
    /// another hidden div which holds the id of included guid in the tiny-mce thingy
    /// this is the thingy which will be managed with jQuery
    /// </summary>
    public class ZenvaLixContentPicker: Panel
    {
        /// <summary>
        /// Resolved again on every access; no instance is kept.
        /// </summary>
        protected ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        /// <summary>
        /// Holds the id of the content in hex which is linked
        /// to the content picker
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// holds the field id of the field which is connected to
        /// this content picker, this value will be added in a
        /// data attribute and should be used to reference the
        /// rich text editor field when it should be updated
        /// </summary>
        public string FieldId { get; set; }

        /// <summary>
        /// Creates a new instance of ZenvaLixContentPicker and takes the 
        /// content id and field id as it's parameters. this function will
        /// automatically generate the required div elements for using in
        /// conjuction with the tiny mce field picking.
        /// </summary>
        /// <param name="contentId"></param>
        /// <param name="fieldId"></param>
        public ZenvaLixContentPicker(string contentId, string fieldId)
        {
            // Must run before the launcher is built, because its id, pre-selected value and name
            // lookup all read ContentId.
            SetContentIdFromGuid(contentId);
            FieldId = fieldId;

            // Custom element, rendered as a zenvalix-content-picker-launcher tag. Its attributes
            // are read on the client.
            var launcher = new HtmlGenericControl("zenvalix-content-picker-launcher");
            // For example, fieldId "body" and a GUID content id give "body_" followed by the
            // hyphenated GUID.
            launcher.ID = TextSanitizer.SanitizeOutput(fieldId + "_" + ContentId);
            launcher.Attributes["pre-selected-values"] = TextSanitizer.SanitizeOutput(this.ContentId);
            launcher.Attributes["image-classes"] = "imagePreview";
            launcher.Attributes["content-picker-type"] = "content";
            launcher.Attributes["has-checkbox-for"] = "content";
            launcher.Attributes["has-preview"] = "false";
            // A blank ContentId yields an empty name without calling the content service.
            launcher.Attributes["input-value-name"] = TextSanitizer.SanitizeOutput(GetContentName(this.ContentId));
            launcher.Attributes["select-button-text"] = GetResourceText("admin", "select_content");
            launcher.Attributes["remove-button-text"] = GetResourceText("admin", "remove_content");
            launcher.Attributes["dialog-header-text"] = GetResourceText("admin", "select_content_header");
            launcher.Attributes["dialog-header-tiny-text"] = GetResourceText("admin", "select_content_tiny_header");
            launcher.Attributes["save-text"] = GetResourceText("admin", "select_item");
            launcher.Attributes["save-or-text"] = GetResourceText("admin", "select_or");
            launcher.Attributes["cancel-text"] = GetResourceText("admin", "cancel");

            this.Controls.Add(launcher);

            var hiddenField = new HiddenField();
            hiddenField.EnableViewState = true;
            // The id depends only on fieldId; for example, "body" gives "body_hidden".
            hiddenField.ID = fieldId + "_hidden";
            // Holds the contentId as passed in, not the normalized ContentId. View state keeps it
            // across postbacks.
            hiddenField.Value = TextSanitizer.SanitizeOutput(contentId);

            this.Controls.Add(hiddenField);
        }

        /// <summary>
        /// Attempts to parse a string into a GUID and then sets the ContentId to a formatted
        /// GUID sting, if the parse fails then we just set ContentId to our original string.
        /// </summary>
        /// <param name="contentId"></param>
        private void SetContentIdFromGuid(string contentId)
        {
            Guid id;

            // Any GUID format is stored in lowercase hyphenated "D" form. For example,
            // "3F2504E04F8911D39A0C0305E82C3301" becomes "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            if (Guid.TryParse(contentId, out id))
            {
                ContentId = id.ToString("D");
                return;
            }

            // Values that are not GUIDs, null and empty included, are kept unchanged.
            ContentId = contentId;
        }

        /// <summary>
        /// Returns the name of the content for a given content-id. this is used
        /// when we need to specify a default value for the content picker. if the
        /// contentId is empty or null then we return an empty string.
        /// </summary>
        /// <param name="contentId"></param>
        /// <returns></returns>
        private string GetContentName(string contentId)
        {
            if (string.IsNullOrWhiteSpace(contentId))
                return "";

            // Only non-blank ids reach the content service.
            IContentService contentService = ObjectFactory.Instance.Resolve<IContentService>();
            return contentService.GetContent(contentId).Name;
        }

        private string GetResourceText(string resource, string key)
        {
            // Resolves the resource manager on every call.
            return ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText(resource, key);
        }
    }
}
