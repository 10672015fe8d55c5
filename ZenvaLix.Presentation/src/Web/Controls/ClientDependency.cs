using System;
using System.Web.UI;
using ZenvaLix.Infrastructure;
using ClientDependency.Core.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Presentation.Web.Controls
{
	/// <summary>
	/// Enables IResourceControls a pre-setup container
	/// </summary>
	public class ClientDependency : Control
	{
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Resolved by the name "controls.zenvalixMain"; a null result only skips adding
			// resources.
			IResourcesControls resources = ObjectFactory.Instance.Resolve<IResourcesControls>("controls.zenvalixMain");

			ClientDependencyLoader loader;

			// One loader per request is shared through Context.Items, so several of these controls
			// register a single loader.
			if (this.Context.Items["ClientDependencyLoader"] == null)
			{
				//Create and register loader on page
				loader = ObjectFactory.Instance.Resolve<ClientDependencyLoader>();
				this.Context.Items["ClientDependencyLoader"] = loader;

				// Only the control that created the loader adds it to its own children; later
				// instances add resources to that same loader.
				this.Controls.Add(loader);
			}
			else
			{
				loader = this.Context.Items["ClientDependencyLoader"] as ClientDependencyLoader;
			}

			if (loader != null && resources != null)
			{
				//Add resources
				foreach (var resource in resources.GetControls())
				{
					loader.Controls.Add(resource);
				}
			}
		}

	}
}
