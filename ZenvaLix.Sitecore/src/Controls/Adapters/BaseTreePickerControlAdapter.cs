using System.Web.UI;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Sitecore.Controls.Adapters
{
    /// <summary>
    /// BaseTreePickerControlAdapter
    /// </summary>
    internal class BaseTreePickerControlAdapter : IControlAdapter
    {
        /// <summary>
        /// Adapts the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public bool Adapts(Control control)
        {
            // Always false, so no control is routed to this adapter.
            return false;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>true/false</returns>
        public object GetValue(Control control)
        {
            // Yields a boxed true for any control, including null, since the argument is never
            // used.
            return true;
        }
    }
}
