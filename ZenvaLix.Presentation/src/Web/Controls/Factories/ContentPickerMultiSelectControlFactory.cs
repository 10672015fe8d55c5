/*
 * Builds a ZenvaLixMultiPickerDialog for properties whose data type definition is
 * ContentPickerMultiSelect. Supports asks the inspector for the type's definition name and
 * compares it without regard to case. GetControl sanitizes the stored value for output and derives
 * a control ID from the field name, field Guid and culture code. It then fills an attribute
 * dictionary that configures the picker, looking up button and dialog texts in the "admin"
 * resource set. TextSanitizer is injected as a property and must be set before GetControl runs.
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
    /// <summary>
    /// Control Factory for Datatype ContentpickerMultiSelect 
    /// </summary>
    public class ContentPickerMultiSelectControlFactory : IControlFactory
    {
        private readonly IResourceManager _resourceManager;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;

        [Mandatory] public ITextSanitizer TextSanitizer { get; set; }

        public ContentPickerMultiSelectControlFactory(IResourceManager resourceManager, IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _resourceManager = resourceManager;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            // A fresh DataTypeDefinition is built on each call only to read its Name.
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(new DataTypeDefinition("ContentPickerMultiSelect").Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            // A property whose value is null is treated as empty, so it shows an empty picker.
            string sanitizedOutout = TextSanitizer.SanitizeOutput((property.GetValue() ?? string.Empty).ToString());
            // Appending the Guid and culture code gives each field, and each culture's copy of it,
            // a distinct ID even when field names repeat.
            string properyDefinitionName = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name + property.GetDefinitionField().Guid + property.CultureCode);
            IDictionary<string, string> attributes = new Dictionary<string, string>();
            // These keys and string values are handed to the dialog unchanged; the texts come from
            // localized resources, so they follow the current language.
            attributes["content-picker-type"] = "content";
            attributes["has-preview"] = "false";
            attributes["icon-folder"] = "Umbraco";
            attributes["has-checkbox-for"] = "content";
            attributes["select-button-text"] = _resourceManager.GetLocalizedText("admin", "select_content");
            attributes["remove-button-text"] = _resourceManager.GetLocalizedText("admin", "remove_content");
            attributes["dialog-header-text"] = _resourceManager.GetLocalizedText("admin", "select_content_header");
            attributes["save-text"] = _resourceManager.GetLocalizedText("admin", "select_item");
            attributes["save-or-text"] = _resourceManager.GetLocalizedText("admin", "select_or");
            attributes["cancel-text"] = _resourceManager.GetLocalizedText("admin", "cancel");
            attributes["has-right-click-menu"] = "false";
            attributes["selected-node-style"] = "none";
            attributes["and-text"] = _resourceManager.GetLocalizedText("admin", "and");
            attributes["more-text"] = _resourceManager.GetLocalizedText("admin", "more");
            attributes["multi-select"] = "true";
            // The preselected values are the same sanitized string that is also passed as the
            // dialog's first constructor argument.
            attributes["pre-selected-values"] = sanitizedOutout;
            // One string serves as both the name argument and the control ID; EnableViewState
            // keeps the dialog's state across postbacks.
            return new ZenvaLixMultiPickerDialog(sanitizedOutout, properyDefinitionName,attributes)
                    {
                        EnableViewState = true,
                        ID = properyDefinitionName
                    };
        }

    }
}
