/*
 * Extends IControlAdapter, so one object both builds controls for properties and reads values back
 * from controls. It also has a settable Page and lists its data type definitions.
 */
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Presentation.Web.Controls
{
    public interface IPropertyControlFactory : IControlAdapter
    {
        Control GetControl(IProperty property);
        Page Page { get; set; }
        IEnumerable<DataTypeDefinition> GetAvailableDefinitions();
    }
}
