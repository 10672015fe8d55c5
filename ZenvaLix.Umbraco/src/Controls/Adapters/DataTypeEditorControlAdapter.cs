using ZenvaLix.Presentation.Web.Controls;
using System.Web.UI;
using umbraco.interfaces;
using System.Reflection;
using System.Linq;

namespace ZenvaLix.Umbraco.Controls.Adapters
{
    /// <summary>
    /// Reads an Umbraco data editor's value through reflection on its non-public IData field.
    /// </summary>
    public class DataTypeEditorControlAdapter : IControlAdapter
    {
        public bool Adapts(Control control)
        {
            return control is IDataEditor && GetDataField(control) != null;
        }

        public object GetValue(Control control)
        {
            (control as IDataEditor).Save();

            var dataField = GetDataField(control);

            if (dataField != null)
            {
                var data = dataField.GetValue(control) as IData;
                if (data != null)
                    return data.Value;
            }

            return null;
        }

        private FieldInfo GetDataField(Control control)
        {
            // Matches only fields declared exactly as IData, not as an implementing class; private
            // fields of base types aren't returned here.
            return control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(x => x.FieldType == typeof(IData));
        }
    }
}
