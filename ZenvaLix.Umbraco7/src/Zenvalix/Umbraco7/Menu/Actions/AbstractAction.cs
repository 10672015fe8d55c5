using ZenvaLix;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Umbraco7.Web;

namespace ZenvaLix.Umbraco7.Menu.Actions
{
    /// <summary>
    /// The default supertype of all Umbraco actions.
    /// </summary>
    public abstract class AbstractAction
    {
        /// <summary>
        /// Resolved from the object factory on every access; no instance is cached.
        /// </summary>
        protected IJavaScriptFactory JavaScriptFactory
        {
            get
            {
                return Infrastructure.ObjectFactory.Instance.Resolve<IJavaScriptFactory>();
            }
        }

        /// <summary>
        /// Always false, so these actions are not offered for permission assignment.
        /// </summary>
        public bool CanBePermissionAssigned
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        ///  Returns true if the action should show in the Umbraco Notifier.
        /// </summary>
        public bool ShowInNotifier
        {
            get
            {
                return true;
            }
        }
    }
}
