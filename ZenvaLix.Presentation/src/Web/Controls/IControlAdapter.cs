/*
 * Lets a caller check whether an adapter handles a Web Forms control, then read that control's
 * value as an object.
 */
using System.Web.UI;

namespace ZenvaLix.Presentation.Web.Controls
{
    public interface IControlAdapter
    {
        bool Adapts(Control control);
        object GetValue(Control control);
    }
}
