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
    public class ZenvaLixImagePicker : Panel
    {
        protected ITextSanitizer TextSanitizer
        {
            // Resolved again on every access; no instance is kept.
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }
        /// <summary>
        /// Holds the id of the content in hex which is linked
        /// to the content picker
        /// </summary>
        public string ImageId { get; private set; }

        /// <summary>
        /// holds the field id of the field which is connected to
        /// this content picker, this value will be added in a
        /// data attribute and should be used to reference the
        /// rich text editor field when it should be updated
        /// </summary>
        public string FieldId { get; private set; }

        /// <summary>
        /// Creates a new instance of ZenvaLixImagePicker and takes the 
        /// image id and field id as it's parameters. this function will
        /// automatically generate the required div elements for using in
        /// conjuction with the tiny mce field picking.
        /// </summary>
        /// <param name="imageId"></param>
        /// <param name="fieldId"></param>
        public ZenvaLixImagePicker(string imageId, string fieldId)
        {
            // Must run before the launcher is built, because its id, pre-selected value and name
            // lookup all read ImageId.
            SetImageIdFromGuid(imageId);
            FieldId = fieldId;

            var launcher = new HtmlGenericControl("zenvalix-content-picker-launcher");
            launcher.ID = TextSanitizer.SanitizeOutput(fieldId + "_" + ImageId);
            launcher.Attributes["pre-selected-values"] = TextSanitizer.SanitizeOutput(this.ImageId);
            launcher.Attributes["image-classes"] = "imagePreview";
            // Same launcher element as the content picker, set to image mode, and has-preview
            // makes it show a preview.
            launcher.Attributes["content-picker-type"] = "Image";
            launcher.Attributes["has-checkbox-for"] = "Image";
            launcher.Attributes["has-preview"] = "true";
            // Every imageId, blank ones included, is passed to the image service to get its name.
            launcher.Attributes["input-value-name"] = TextSanitizer.SanitizeOutput(GetContentName(this.ImageId));
            launcher.Attributes["select-button-text"] = GetResourceText("admin", "select_content");
            launcher.Attributes["remove-button-text"] = GetResourceText("admin", "remove_content");
            launcher.Attributes["dialog-header-text"] = GetResourceText("admin", "select_image_header");
            launcher.Attributes["dialog-header-tiny-text"] = GetResourceText("admin", "select_image_tiny_header");
            launcher.Attributes["save-text"] = GetResourceText("admin", "select_item");
            launcher.Attributes["save-or-text"] = GetResourceText("admin", "select_or");
            launcher.Attributes["cancel-text"] = GetResourceText("admin", "cancel");

            this.Controls.Add(launcher);

            var hiddenField = new HiddenField();
            hiddenField.EnableViewState = true;
            // The id depends only on fieldId; for example, "logo" gives "logo_hidden".
            hiddenField.ID = fieldId + "_hidden";
            // Holds the imageId as passed in, not the normalized ImageId, and unlike the content
            // picker it is not sanitized.
            hiddenField.Value = imageId;

            this.Controls.Add(hiddenField);
        }

        /// <summary>
        /// Attempts to parse a string into a GUID and then sets the ImageId to a formatted
        /// GUID sting, if the parse fails then we just set ImageId to our original string.
        /// </summary>
        /// <param name="imageId"></param>
        private void SetImageIdFromGuid(string imageId)
        {
            Guid id;

            // Any GUID format is stored in lowercase hyphenated "D" form. For example,
            // "{3F2504E0-4F89-11D3-9A0C-0305E82C3301}" becomes
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            if (Guid.TryParse(imageId, out id))
            {
                ImageId = id.ToString("D");
                return;
            }

            // Values that are not GUIDs, null and empty included, are kept unchanged.
            ImageId = imageId;
        }

        /// <summary>
        /// Given an ID, get the image name from the content service, so we can show
        /// the name of the image
        /// </summary>
        /// <param name="imageId"></param>
        /// <returns></returns>
        private string GetContentName(string imageId)
        {
            var service = ObjectFactory.Instance.Resolve<IImageService>();
            return service.GetImage(imageId).Name;
        }

        private string GetResourceText(string resource, string key)
        {
            return ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText(resource, key);
        }
        
    }
}
