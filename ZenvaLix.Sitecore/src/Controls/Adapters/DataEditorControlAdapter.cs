using System.Web.UI;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Sitecore.Controls.Adapters
{
    /// <summary>
    /// DataEditorControlAdapter
    /// </summary>
    internal class DataEditorControlAdapter : IControlAdapter
    {
        /// <summary>
        /// Adapts the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public bool Adapts(Control control)
        {
            // No control is ever adapted here; matching callers fall through to other adapters.
            return false;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>true/false</returns>
        public object GetValue(Control control)
        {
            // The value is a fixed boxed true; nothing is read from the control.
            return true;
        }
    }
}
