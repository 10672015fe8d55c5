/*
 * Adapter contracts: one tests and reads any control, and a typed one also builds controls.
 */
using System.Web.UI;

namespace ZenvaLix.Presentation.Web.Controls
{
    public interface IWebControlAdapter
    {
        bool Adapts(Control control);
        object GetValue(object control);
    }

    public interface IWebControlAdapter<T> : IWebControlAdapter
    {
        Control Get(string id, T value);
        /// <summary>
        /// This overloads the inherited GetValue(object), so implementers must provide both.
        /// </summary>
        T GetValue(Control control);
    }
}
