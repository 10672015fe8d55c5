/*
 * Exposes a TreePicker's selected media id through IControlAdapter, and matches no control type
 * other than TreePicker.
 */
using System.Web.UI;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
    public class MediaControlAdapter : IControlAdapter
    {
        public bool Adapts(Control control)
        {
            return control is TreePicker;
        }

        public object GetValue(Control control)
        {
            return ((TreePicker) control).MediaId;
        }
    }
}
