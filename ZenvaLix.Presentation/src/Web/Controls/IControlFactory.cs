/*
 * Supports reports whether a DataType is handled, and GetControl builds a Web Forms control for an
 * IProperty.
 */
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Presentation.Web.Controls
{
    public interface IControlFactory
    {
        bool Supports(DataType dataType);
        Control GetControl(IProperty property);
    }
}
