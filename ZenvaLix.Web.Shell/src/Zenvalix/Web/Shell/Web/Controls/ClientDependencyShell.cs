/*
 * During Init, shares one ClientDependencyLoader per request through Context.Items and fills it
 * with resource controls resolved from the object factory under the "controls.shell" name.
 */
using ZenvaLix.Presentation.UI.Resources;
using System;

namespace ZenvaLix.Web.Shell.Web.Controls
{
    using ClientDependency.Core.Controls;
    using System.Web.UI;

    public class ClientDependencyShell : Control
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            var resourceControl =
                ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IResourcesControls>(
                    "controls.shell");

            ClientDependencyLoader cdl;

            // The first instance in a request creates the loader, stores it for later instances
            // and adds it to its own children; later instances reuse the stored loader without
            // adding it again.
            if (Context.Items["ClientDependencyLoader"] == null)
            {
                cdl = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ClientDependencyLoader>();

                Context.Items["ClientDependencyLoader"] = cdl;

                Controls.Add(cdl);
            }
            else
            {
                cdl = Context.Items["ClientDependencyLoader"] as ClientDependencyLoader;
            }

            if (cdl != null && resourceControl != null)
            {
                foreach (var control in resourceControl.GetControls())
                {
                    cdl.Controls.Add(control);
                }
            }
        }
    }
}
