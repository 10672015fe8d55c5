/*
 * Lets a caller get a control from any IPropertyControlFactory with only a data type definition, a
 * display name and a string value, by wrapping them in a short-lived GenericProperty.
 */
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Presentation.Web.Controls.Extensions
{
    public static class PropertyControlFactoryExtensions
    {
        public static Control GetControl(this IPropertyControlFactory propertyControlFactory, DataTypeDefinition dataTypeDefinition, string displayName, string value)
        {
            // First throws InvalidOperationException when no DataType has a DefinitionName equal
            // to the definition's Name; the display name fills both name arguments of the field.
            var field = new GenericProperty(new GenericDefinitionField(
                DataType.All().First(x => x.DefinitionName == dataTypeDefinition.Name),
                displayName,
                displayName   
            ));

            field.SetValue(value);

            return propertyControlFactory.GetControl(field);
        }
    }
}
