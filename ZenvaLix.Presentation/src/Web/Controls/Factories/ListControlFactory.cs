/*
 * Builds a multi-picker dialog for "List" data types. The data type's stored "Type" setting says
 * what the list may hold, and "MultiSelect" says whether several items can be picked. GetControl
 * first treats "Type" as a numeric DefinitionType id, and otherwise uses its text directly as a
 * definition type name. That name sets the tree section and checkbox kind, which reach the
 * client-side launcher as HTML attributes. Dialog labels come from the "admin" resource set.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class ListControlFactory : IControlFactory
    {
        private readonly IResourceManager _resourceManager;
        private readonly IRepository<DefinitionType> _definitionTypeRepository;
        private readonly IEntityPropertyValueService _entityPropertyValueService;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public ListControlFactory(IResourceManager resourceManager, IRepository<DefinitionType> definitionTypeRepository, IEntityPropertyValueService entityPropertyValueService, IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _resourceManager = resourceManager;
            _definitionTypeRepository = definitionTypeRepository;
            _entityPropertyValueService = entityPropertyValueService;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals("List", StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            var dataType = property.GetDefinitionField().DataType;
            var multiSelect = _entityPropertyValueService.GetPropertyValue(dataType.Definition, dataType.Guid, "MultiSelect");
            var entityType = _entityPropertyValueService.GetPropertyValue(dataType.Definition, dataType.Guid, "Type");

            int entityDefType = 0;

            // Numeric case: a Type of "7" looks up DefinitionType 7 and, if it exists, uses its
            // Name, such as "Category".
            if (entityType != null && int.TryParse(entityType.ToString(), out entityDefType))
            {
                var definition = _definitionTypeRepository.Get(entityDefType);
                if (definition != null)
                    return CreateMultiPickerControl(property, definition.Name, multiSelect.ToString());
            }

            // Fallback: a non-numeric value like "ProductDefinition", or a number with no
            // repository match, is used as the type name itself, so an unmatched "7" becomes the
            // name "7".
            var legacyDefinitionType = entityType;

            if (legacyDefinitionType != null)
            {
                return CreateMultiPickerControl(property, legacyDefinitionType.ToString(), multiSelect.ToString());
            }

            // Reached only when no "Type" setting is stored; the caller then gets no control.
            return null;
        }

        private Control CreateMultiPickerControl(IProperty property, string productDefinitionType, string multiSelect)
        {
            // Field name, field Guid and culture code are joined so the same field in each culture
            // gets distinct ids; the dialog derives its picker and hidden field ids from this.
            var uniqueCssClassName = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name + property.GetDefinitionField().Guid + property.CultureCode);
            // The current value, sanitized, goes both into the hidden field and into the
            // pre-selected-values attribute.
            var selectedValues = TextSanitizer.SanitizeOutput(GetSelectedValues(property));
            return new ZenvaLixMultiPickerDialog(selectedValues, uniqueCssClassName, GetHtmlProperties(productDefinitionType, selectedValues, multiSelect));
        }

        private static string GetSelectedValues(IProperty property)
        {
            var value = property.GetValue();

            if (value != null)
                return value.ToString();

            return string.Empty;
        }

        /// <summary>
        /// Each key becomes an attribute on the launcher element; values are fixed flags, localized
        /// texts, or values derived from the type name.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, string> GetHtmlProperties(string productDefinitionType, string selectedValues, string multiSelect)
        {
            var attributes = new System.Collections.Generic.Dictionary<string, string>();
            
            // Writes the TreeSection enum name; for example, "Category" gives "Catalog", and any
            // unlisted name gives "Definition".
            attributes["content-picker-type"] = GetTreeSection(productDefinitionType).ToString();
            attributes["has-preview"] = "false";
            // For example, "Category" gives "ProductCategory", while other names, such as a custom
            // definition type, pass through unchanged.
            attributes["has-checkbox-for"] = GetPickerType(productDefinitionType);
            attributes["select-button-text"] = _resourceManager.GetLocalizedText("admin", "select_content");
            attributes["remove-button-text"] = _resourceManager.GetLocalizedText("admin", "remove_content");
            attributes["dialog-header-text"] = _resourceManager.GetLocalizedText("admin", "select_content_header");
            attributes["save-text"] = _resourceManager.GetLocalizedText("admin", "select_item");
            attributes["save-or-text"] = _resourceManager.GetLocalizedText("admin", "select_or");
            attributes["cancel-text"] = _resourceManager.GetLocalizedText("admin", "cancel");
            attributes["cancel-text"] = _resourceManager.GetLocalizedText("admin", "cancel");
            attributes["has-right-click-menu"] = "false";
            attributes["selected-node-style"] = "none";
            // The stored MultiSelect value is passed on as its text, without parsing.
            attributes["multi-select"] = multiSelect;
            attributes["and-text"] = _resourceManager.GetLocalizedText("admin", "and");
            attributes["more-text"] = _resourceManager.GetLocalizedText("admin", "more");
            attributes["pre-selected-values"] = selectedValues;
            attributes["enforce-checkbox-click"] = "true";
            attributes["icon-folder"] = "zenvaLix";
            
            return attributes;
        }

        /// <summary>
        /// Unknown names come back unchanged, whereas GetTreeSection falls back to a fixed section.
        /// </summary>
        private string GetPickerType(string definitionTypeName)
        {
            switch (definitionTypeName)
            {
                case "Category":
                    return PickerType.ProductCategory.ToString();
                case "ProductDefinition":
                    return PickerType.Product.ToString();
                default:
                  return definitionTypeName;
            }
        }

        private TreeSection GetTreeSection(string definitionTypeName)
        {
            switch (definitionTypeName)
            {
                case "ProductDefinition":
                    return TreeSection.Products;
                case "Category":
                    return TreeSection.Catalog;
                case "CampaignItem":
                    return TreeSection.CampaignItem;
                default:
                    return TreeSection.Definition;
            }
        }
    }

}
