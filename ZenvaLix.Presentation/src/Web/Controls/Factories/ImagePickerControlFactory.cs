/*
 * Creates a ZenvaLixImagePicker for properties whose data type matches the name of the media data
 * type definition. It passes the sanitized stored value, or empty text for null, together with the
 * sanitized field name, which also becomes the control ID.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class ImagePickerControlFactory : IControlFactory
    {
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
       
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public ImagePickerControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        /// <summary>
        /// Used only for its Name in Supports. Field initializers run before the constructor body,
        /// so it is set even though it is declared after the constructor.
        /// </summary>
        private DataTypeDefinition _mediaDataTypeDefinition = new MediaDataTypeDefinition();

        public bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(_mediaDataTypeDefinition.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            // Null is replaced with an empty string so ToString can be called below.
            var value = property.GetValue() ?? "";
            var name = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name);
            return new ZenvaLixImagePicker(TextSanitizer.SanitizeOutput(value.ToString()), name)
            {
                EnableViewState = true,
                ID = name
            };
        }
    }
}
