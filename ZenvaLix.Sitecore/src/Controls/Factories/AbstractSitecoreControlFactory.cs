using System.Web.UI;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Sitecore.Controls.Factories
{
    /// <summary>
    /// AbstractSitecoreControlFactory
    /// </summary>
    public abstract class AbstractSitecoreControlFactory
    {
        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="dataTypeToCreate">The data type to create.</param>
        /// <returns>Control</returns>
        public virtual Control GetControl(IProperty property, string dataTypeToCreate)
        {
            // Base result is an empty Control with no children; property and dataTypeToCreate are
            // ignored unless a subclass overrides this.
            return new Control();
        }
    }
}
