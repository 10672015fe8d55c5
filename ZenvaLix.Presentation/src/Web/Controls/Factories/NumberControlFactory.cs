/*
 * Renders Number properties as a NumberControl whose text comes from the stored value. A non-empty
 * string is converted through GetValue<decimal>, and a decimal is formatted directly. Empty
 * strings, null and any other type give empty text. The result is sanitized before it is assigned.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class NumberControlFactory : IControlFactory
    {
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
       
        [Mandatory] public ITextSanitizer TextSanitizer { get; set; }

        public NumberControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public virtual bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals("Number", StringComparison.InvariantCultureIgnoreCase);
        }

        public virtual Control GetControl(IProperty property)
        {
            return new UI.NumberControl()
            {
                ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name),
                Text = TextSanitizer.SanitizeOutput(GetTextFromPropertyValue(property)),
                CssClass = "uc-number propertyText mediumWidth"
            };
        }

        private string GetTextFromPropertyValue(IProperty property)
        {
            // Both decimal branches format with the current culture, so 1234.5 shows as "1234,5"
            // under a comma-decimal culture.
            if((property.GetValue() is string))
            {
                if((string)property.GetValue() == string.Empty)
                {
                    return string.Empty;
                }
                var value = property.GetValue<decimal>();
                    return value.ToString();
            }

            // A boxed decimal is unboxed directly; other numeric types such as int or double fall
            // through to empty text.
            if(property.GetValue() is decimal)
            {
                return ((decimal)property.GetValue()).ToString();
            }

            return string.Empty;
        }
    }
}
