/*
 * Renders LongText properties as a multi-line TextBox. Its ID is the sanitized field name, and its
 * text is the sanitized stored value, or empty for null.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class LongTextControlFactory : IControlFactory
    {
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
       
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public LongTextControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public virtual bool Supports(EntitiesV2.DataType dataType)
        {
            // The name is compared as a literal without regard to case, so "longtext" matches too.
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals("LongText", StringComparison.InvariantCultureIgnoreCase);
        }


        public virtual Control GetControl(IProperty property)
        {
            // Unlike the short-text factory, this sets TextMode to MultiLine, which renders a
            // textarea rather than a single-line input.
            return new TextBox
                       {
                           ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name),
                           Text = property.GetValue() != null ? TextSanitizer.SanitizeOutput(property.GetValue().ToString()) : "",
                           TextMode = TextBoxMode.MultiLine, 
                           CssClass = "uc-long-text mediumWidth largeHeight"
                       };
        }
    }
}
