/*
 * During initialization, adds the shell resource controls to one ClientDependencyLoader that the
 * HTTP request shares through Context.Items; the loader is created and placed under this control
 * only when none is stored yet.
 */
using System;
using System.Web;
using System.Web.UI;
using ClientDependency.Core.Controls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Web.Shell.Web.Controls
{
  public class ClientDependencyShell : Control
  {

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);

      var shellResources = ObjectFactory.Instance.Resolve<IResourcesControls>("controls.shell");

      ClientDependencyLoader clientDependencyLoader;
      // The first instance in a request creates the loader and adds it to the tree; later
      // instances reuse it, so it is added only once.
      if (Context.Items[ "ClientDependencyLoader" ] == null)
      {
        clientDependencyLoader = ObjectFactory.Instance.Resolve<ClientDependencyLoader>();
        Context.Items[ "ClientDependencyLoader" ] = clientDependencyLoader;
        Controls.Add(clientDependencyLoader);
      }
      else
      {
        clientDependencyLoader = Context.Items[ "ClientDependencyLoader" ] as ClientDependencyLoader;
      }

      // Adds nothing if the stored item is not a ClientDependencyLoader or the shell resources
      // resolve to null.
      if (clientDependencyLoader != null && shellResources != null)
        foreach (Control resourceControl in shellResources.GetControls())
          clientDependencyLoader.Controls.Add(resourceControl);
    }
  }
}
