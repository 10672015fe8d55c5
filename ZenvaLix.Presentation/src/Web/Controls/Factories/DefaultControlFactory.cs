/*
 * A catch-all factory that accepts every data type and renders it as the short-text TextBox it
 * inherits from ShortTextControlFactory.
 */
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class DefaultControlFactory : ShortTextControlFactory
    {
        public DefaultControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector) : base(dataTypeDefinitionInspector)
        {
        }

        public override bool Supports(DataType dataType)
        {
            return true;
        }
    }
}
