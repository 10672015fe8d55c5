/*
 * Creates DateTimePicker controls for the DateTime data type. Each picker is built with the
 * current thread culture, and the stored value is shown in that culture's short date and short
 * time pattern. A null value gives empty text, and GetDateTimeFormat also falls back to empty text
 * when the value's string form cannot be parsed.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class DateTimePickerControlFactory : IControlFactory
    {
        private DataTypeDefinition Definition = new DataTypeDefinition("DateTime");

        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;

        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public DateTimePickerControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            var typeName = _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType);
            return typeName.Equals(Definition.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            // The same culture is passed to the picker and used to format its text.
            var datePicker = new DateTimePicker(GetUiCulture())
            {
                ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name),
                Text = property.GetValue() != null ? TextSanitizer.SanitizeOutput(GetDateTimeFormat(property)) : GetDefaultValue()
            };
            return datePicker;
        }


        private string GetDefaultValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Reads the thread's formatting culture (CurrentCulture), not CurrentUICulture.
        /// </summary>
        private CultureInfo GetUiCulture()
        {
            return Thread.CurrentThread.CurrentCulture;
        }

        private string GetDateTimeFormat(IProperty property)
        {
            DateTime time;
            // TryParse uses the current culture as well. Under en-US the "g" pattern is M/d/yyyy
            // h:mm tt, so seconds are dropped from the display.
            if (DateTime.TryParse(property.GetValue().ToString(), out time))
            {
                return time.ToString("g", GetUiCulture());
            }
            return GetDefaultValue();
        }
    }
}
