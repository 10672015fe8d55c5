/*
 * Builds a DropDownList for the Enum data type from the field's enum values, ordered by ascending
 * SortOrder. Each item uses the sanitized Value as both its text and its value. The item matching
 * the stored value is then preselected. The factory also enumerates its single Enum definition,
 * and Supports and GetControl are virtual so subclasses can change matching or construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class DropDownListControlFactory : IControlFactory, IEnumerable<DataTypeDefinition>
    {
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory] public ITextSanitizer TextSanitizer { get; set; }

        private DataTypeDefinition Definition = new DataTypeDefinition("Enum");

        public DropDownListControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public virtual bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(Definition.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public virtual Control GetControl(IProperty property)
        {
            // A null value becomes empty text, which can only match an item whose sanitized Value
            // is empty.
            string sanitizedOutput = property.GetValue() != null
                                         ? TextSanitizer.SanitizeOutput(property.GetValue().ToString())
                                         : "";
            var dropDownList = new DropDownList
            {
                ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name)
            };

            foreach (DataTypeEnum enumItem in property.GetDefinitionField().DataType.DataTypeEnums.OrderBy(x => x.SortOrder))
            {
                // Text and value are identical, so what is posted back is exactly the sanitized
                // enum Value.
                var listItem = new ListItem(TextSanitizer.SanitizeOutput(enumItem.Value),
                                            TextSanitizer.SanitizeOutput(enumItem.Value));
                dropDownList.Items.Add(listItem);
            }

            // Assigning a SelectedValue that no item has makes a DropDownList throw, so the lookup
            // guards it; an unmatched value leaves the list on its default first item.
            if (dropDownList.Items.FindByValue(sanitizedOutput) != null)
            {
                dropDownList.SelectedValue = sanitizedOutput;
            }

            dropDownList.CssClass = "uc-drop-down-list";
            return dropDownList;
        }

        public IEnumerator<DataTypeDefinition> GetEnumerator()
        {
            yield return Definition;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
