/*
 * Builds the editing control for properties whose data type the inspector names
 * ImagePickerMultiSelect. Supports makes that name check, and GetControl turns the stored value
 * into a multi-select picker dialog. Both the stored value and the control ID pass through
 * TextSanitizer before use, and the dialog texts come from the localized "admin" resources at
 * build time. GetControl reads TextSanitizer, so it must be assigned before the first call.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class ImagePickerMultiSelectControlFactory : IControlFactory
    {
        private readonly IResourceManager _resourceManager;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;

        [Mandatory] public ITextSanitizer TextSanitizer { get; set; }

        public ImagePickerMultiSelectControlFactory(IResourceManager resourceManager, IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _resourceManager = resourceManager;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            // The name is compared ignoring case, so "imagepickermultiselect" also matches.
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(new DataTypeDefinition("ImagePickerMultiSelect").Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            // A null value becomes an empty string, which shows an empty picker.
            string sanitizedOutput = TextSanitizer.SanitizeOutput(Convert.ToString(property.GetValue()));
            // Name, Guid and culture code together keep IDs apart when one field is edited in
            // several cultures.
            string properyDefinitionName = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name + property.GetDefinitionField().Guid+ property.CultureCode);
            // Each key is assigned once; writing a key a second time would silently replace the
            // earlier value.
            IDictionary<string, string> attributes = new Dictionary<string, string>();
            // Same attribute set as the content multi picker, except it picks images, shows
            // previews and adds enforce-checkbox-click.
            attributes["content-picker-type"] = "Image";
            attributes["has-preview"] = "true";
            attributes["has-checkbox-for"] = "Image";
            attributes["icon-folder"] = "Umbraco";
            // The texts use the same resource keys as the content picker, such as
            // "select_content", so the image dialog shows the content wording.
            attributes["select-button-text"] = _resourceManager.GetLocalizedText("admin", "select_content");
            attributes["remove-button-text"] = _resourceManager.GetLocalizedText("admin", "remove_content");
            attributes["dialog-header-text"] = _resourceManager.GetLocalizedText("admin", "select_content_header");
            attributes["save-text"] = _resourceManager.GetLocalizedText("admin", "select_item");
            attributes["save-or-text"] = _resourceManager.GetLocalizedText("admin", "select_or");
            attributes["cancel-text"] = _resourceManager.GetLocalizedText("admin", "cancel");
            attributes["has-right-click-menu"] = "false";
            attributes["selected-node-style"] = "none";
            attributes["multi-select"] = "true";
            attributes["and-text"] = _resourceManager.GetLocalizedText("admin", "and");
            attributes["more-text"] = _resourceManager.GetLocalizedText("admin", "more");
            // The same sanitized value is also the dialog's first constructor argument, so the
            // saved images start out selected.
            attributes["pre-selected-values"] = sanitizedOutput;
            // Only this picker sets this attribute; the content multi picker leaves it out.
            attributes["enforce-checkbox-click"] = "true";

            // The ID is built from name, Guid and culture, so it stays the same on postback as
            // long as those do, which lets EnableViewState restore the selection.
            return new ZenvaLixMultiPickerDialog(sanitizedOutput, properyDefinitionName, attributes)
                    {
                        EnableViewState = true,
                        ID = properyDefinitionName
                    };
        }

    }
}
