using System.Web.UI;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Sitecore.Controls.Adapters
{
    /// <summary>
    /// AbstractDataEditorControlAdapter
    /// </summary>
    internal class AbstractDataEditorControlAdapter : IControlAdapter
    {
        /// <summary>
        /// Adapts the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public bool Adapts(Control control)
        {
            // This adapter never claims a control, so GetValue is reached only when called
            // directly.
            return false;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>true/false</returns>
        public object GetValue(Control control)
        {
            // Returns a boxed true whatever the control holds; the argument is not read.
            return true;
        }
    }
}
