/*
 * Creates DatePicker controls for the Date data type, and also for the older DatePicker name. It
 * enumerates the single Date definition it handles through IEnumerable. GetControl uses the
 * sanitized field name as the control ID. The text is the stored value as a short date in the
 * current culture, or empty.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class DatePickerControlFactory : IControlFactory, IEnumerable<DataTypeDefinition>
    {
        /// <summary>
        /// The single definition yielded by the enumerator and the main name matched by Supports.
        /// </summary>
        private DataTypeDefinition Definition = new DataTypeDefinition("Date");

        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;

        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public DatePickerControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            var typeName = _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType);

            return typeName.Equals(Definition.Name, StringComparison.InvariantCultureIgnoreCase) ||
                   //legacy support
                   typeName.Equals("DatePicker", StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            var datePicker = new DatePicker
            {
                ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name),
                Text =
                    TextSanitizer.SanitizeOutput(GetTextFromPropertyValue(property))
            };
            return datePicker;
        }

        private string GetTextFromPropertyValue(IProperty property)
        {
            // Only a non-empty string is converted. Null, an empty string or a value stored as a
            // non-string type all give empty text.
            if (((property.GetValue() is string) && ((string) property.GetValue() != string.Empty)))
            {
                var value = property.GetValue<DateTime>();
                // ToShortDateString follows the current thread culture, so one value can show
                // day-first under one culture and month-first under another.
                return value.ToShortDateString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Yields Definition once, so enumerating the factory gives exactly one item.
        /// </summary>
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
