/*
 * Builds a MultiSelectDropDownList for the EnumMultiSelect data type and supplies the client
 * script that turns such lists into multiselect widgets. GetControl splits the stored
 * pipe-delimited value into selected values. It lists each enum entry by SortOrder as a pair of
 * its Name and a localized display name. The field Guid plus culture code serves as both client ID
 * and control ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class DropDownListMultiSelectControlFactory : IControlFactory, IEnumerable<DataTypeDefinition>, IRequireScriptBlock
    {
        private readonly ILocalizationContext _localizationContext;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory] public ITextSanitizer TextSanitizer { get; set; }
        
        private readonly DataTypeDefinition _definition = new DataTypeDefinition("EnumMultiSelect");

        public DropDownListMultiSelectControlFactory(ILocalizationContext localizationContext, 
                                                        IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _localizationContext = localizationContext;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public virtual bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(_definition.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public virtual Control GetControl(IProperty property)
        {
            var sanitizedOutput = property.GetValue() == null ? "" : TextSanitizer.SanitizeOutput(property.GetValue().ToString());
            var clientId = TextSanitizer.SanitizeOutput(BuildId(property));

            // Item keys are the sanitized enum Names, while shown text comes from GetDisplayName,
            // so the two can differ.
            var items = property.GetDefinitionField().DataType.DataTypeEnums.OrderBy(x => x.SortOrder)
                .Select(enumValue => new KeyValuePair<string, string>(TextSanitizer.SanitizeOutput(enumValue.Name),
                                                                        TextSanitizer.SanitizeOutput(GetDisplayName(enumValue)))).ToList();

            // RemoveEmptyEntries turns "A||B|" into A and B, and turns an empty value into no
            // selections. This reverses the join done by the multi-select adapter.
            var selectedValues = sanitizedOutput.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

            return new MultiSelectDropDownList(clientId, items, selectedValues)
            {
                EnableViewState = true,
                ID = clientId,
            };
        }

        /// <summary>
        /// Tries the current culture's description first, then the en-US one, then the raw Value; a
        /// whitespace-only name counts as missing at each step.
        /// </summary>
        private string GetDisplayName(DataTypeEnum enumValue)
        {
            var displayName = enumValue.GetDescription(_localizationContext.CurrentCultureCode).DisplayName;
            if (string.IsNullOrWhiteSpace(displayName))
            {
                displayName = enumValue.GetDescription("en-US").DisplayName;
            }
            if (string.IsNullOrWhiteSpace(displayName))
            {
                displayName = enumValue.Value;
            }

            return displayName;
        }

        /// <summary>
        /// The culture code is appended directly after the Guid text, with no separator, so each
        /// culture's copy of a field gets its own ID.
        /// </summary>
        private static string BuildId(IProperty property)
        {
            return property.GetDefinitionField().Guid + property.CultureCode;
        }

        public IEnumerator<DataTypeDefinition> GetEnumerator()
        {
            yield return _definition;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        /// <summary>
        /// Runs on document ready and applies the jQuery multiselect plugin only to elements
        /// carrying the uc-multi-select-list class.
        /// </summary>
        public string GetScript()
        {
            return "$(function() { $('.uc-multi-select-list').multiselect();});";
        }
    }
}
