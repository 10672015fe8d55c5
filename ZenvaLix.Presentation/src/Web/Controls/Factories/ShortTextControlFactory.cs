/*
 * Renders ShortText properties as a single-line TextBox. The ID is the sanitized field name, and
 * the text is the sanitized stored value, or empty for null. Supports and GetControl are virtual;
 * DefaultControlFactory inherits from this class and overrides Supports to accept every type.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class ShortTextControlFactory : IControlFactory
    {
        private IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
       
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public ShortTextControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public virtual bool Supports(DataType dataType)
        {
            // Matching uses the literal name, ignoring case.
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals("ShortText", StringComparison.InvariantCultureIgnoreCase);
        }

        public virtual Control GetControl(IProperty property)
        {
            return new TextBox
                       {                    
                           ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name),
                           Text = property.GetValue() != null ? TextSanitizer.SanitizeOutput(property.GetValue().ToString()) : "",
                           CssClass="uc-short-text propertyText mediumWidth"
                       };
        }
    }
}
