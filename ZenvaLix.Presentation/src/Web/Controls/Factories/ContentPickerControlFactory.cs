/*
 * Supplies a ZenvaLixContentPicker for properties whose data type resolves to the content data
 * type definition, seeded with the property's current value and field name. Every string given to
 * the picker, its ID included, passes through TextSanitizer.SanitizeOutput first.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Configuration;
using System.Web.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
  
    public class ContentPickerControlFactory : IControlFactory
    {
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }
        private DataTypeDefinition _contentDataTypeDefinition = new ContentDataTypeDefinition();

        public ContentPickerControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            // Matches on the Name of a ContentDataTypeDefinition instance, ignoring case.
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(_contentDataTypeDefinition.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {            
            // A null value becomes an empty string so the picker always gets text. The sanitized
            // field name is both a constructor argument and the control ID, and view state lets
            // the picker keep its state across postbacks.
            var value = property.GetValue() ?? (object) "";
            return new ZenvaLixContentPicker(TextSanitizer.SanitizeOutput(value.ToString()), TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name))
                       {ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name), EnableViewState = true};
        }
    }

}
