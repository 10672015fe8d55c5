/*
 * Builds a drop-down of the services that the object container has registered for a type named in
 * the "Service" setting of the property's data type. Each registered entry becomes an option id:
 * three factory names are mapped to data type definition names, and the "ControlFactory" suffix is
 * stripped. The display text is made by splitting the id at capital letters. The option whose id
 * equals the property's current value is marked selected.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class ComponentTypePickerControlFactory : IControlFactory
    {
        private readonly IEntityPropertyValueService _entityPropertyValueService;
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }
        private readonly DataTypeDefinition _definitionEnumMultiSelect = new DataTypeDefinition("EnumMultiSelect");
        private readonly DataTypeDefinition _definitionEnum = new DataTypeDefinition("Enum");
        private readonly DataTypeDefinition _definitionBoolean = new DataTypeDefinition("Boolean");
        public ComponentTypePickerControlFactory(IEntityPropertyValueService entityPropertyValueService, IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _entityPropertyValueService = entityPropertyValueService;
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public bool Supports(DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals("ComponentTypePicker", StringComparison.InvariantCultureIgnoreCase);
        }

        public Control GetControl(IProperty property)
        {
            var componentReference = GetAllowPickerType(property);
            DropDownList control = new DropDownList();

            // The stored "Service" value is resolved as a type name with Type.GetType, and the
            // loop below casts each registered entry to string.
            var controlFactories = ObjectFactory.Instance.RegisteredServicesFor(Type.GetType(componentReference));

            foreach ( string controlFactory in controlFactories)
            {
                var id = RefactoredControlFactoryId(controlFactory);

                ListItem listItem = new ListItem(RefactoredControlFactoryName(id), id);
                
                if (property.GetValue() != null)
                {
                    // Compares against the id, not the display text, case-sensitively; with a null
                    // value no option is marked, so the drop-down shows its first item.
                    listItem.Selected = property.GetValue().ToString() == id;
                }

                control.Items.Add(listItem);
            }

            return control;
        }

        /// <summary>
        /// For example, "CheckBoxControlFactory" becomes "Boolean", while "ListControlFactory"
        /// matches no branch and becomes "List" once the suffix is dropped.
        /// </summary>
        private string RefactoredControlFactoryId(string component)
        {
            if (component == "DropDownListMultiSelectControlFactory")
            {
                component = _definitionEnumMultiSelect.Name;
            }
            else if (component == "DropDownListControlFactory")
            {
                component = _definitionEnum.Name;
            }
            else if (component == "CheckBoxControlFactory")
            {
                component = _definitionBoolean.Name;
            }

            return component.Replace("ControlFactory", "");
        }

        private bool PatternIsBroken(string componentId, string selectedValue)
        {
            if (selectedValue == _definitionEnumMultiSelect.Name && componentId == "DropDownListMultiSelect") return true;
            if (selectedValue == _definitionEnum.Name && componentId == "DropDownList") return true;
            if (selectedValue == _definitionBoolean.Name && componentId == "CheckBox") return true;

            return false;
        } 

        /// <summary>
        /// Turns an id into readable text. Mapped names are first swapped for definition names,
        /// then the regex puts a space before each capital that is not at a word boundary, so
        /// "EnumMultiSelect" reads "Enum Multi Select" with no leading space.
        /// </summary>
        private string RefactoredControlFactoryName(string component)
        {
            if (component == "DropDownListMultiSelect")
            {
                component = _definitionEnumMultiSelect.Name;
            }
            else if (component == "DropDownList")
            {
                component = _definitionEnum.Name;
            }
            else if (component == "CheckBox")
            {
                component = _definitionBoolean.Name;
            }

            return Regex.Replace(component, "(\\B[A-Z])", " $1");
        }

        /// <summary>
        /// Reads the "Service" setting stored for the property's data type; ToString throws if the
        /// service returns null.
        /// </summary>
        private string GetAllowPickerType(IProperty property)
        {
            var dataType = property.GetDefinitionField().DataType;
            var entityType = _entityPropertyValueService.GetPropertyValue(dataType.Definition, dataType.Guid, "Service");
            return entityType.ToString();
        }
    }

}
