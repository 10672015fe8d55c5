/*
 * Admin shell master page whose OnInit prepares shared page parts once the base init has run. When
 * the runtime's ScriptManager exposes ScriptResourceMapping, it registers a "jquery" script
 * definition with a local path under the resolved base path plus CDN fallbacks. Then, if the
 * content page implements ITabView, it asks the page to build its tab view and adds that control
 * to TabViewPlaceHolder. Pages that are not tab views get no tab control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.ZenvaLix.MasterPages
{
	public partial class ZenvaLixAdmin : System.Web.UI.MasterPage
	{
		/// <summary>
		/// Holds the control returned by the page's InitializeTabView, and stays null for pages
		/// that are not ITabView.
		/// </summary>
		private Control TabView;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			string path = ObjectFactory.Instance.Resolve<IPathService>().GetPath();

			// Mono's System.Web.Extensions has no script resource mappings (nor the unobtrusive
			// validation that reads the "jquery" one).
			if (typeof(System.Web.UI.ScriptManager).GetProperty("ScriptResourceMapping") != null)
			{
				// Runs only when the reflection check has found the property, so runtimes without
				// it never call this method.
				AddJQueryScriptResourceMapping(path);
			}

			if (this.Page is ITabView)
			{
				TabView = ((ITabView)this.Page).InitializeTabView();
				TabViewPlaceHolder.Controls.Add(TabView);
			}
		}

		/// <summary>
		/// NoInlining keeps the ScriptResourceMapping reference in its own method body, which is
		/// compiled only when called, so OnInit can run on runtimes where that member is absent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void AddJQueryScriptResourceMapping(string path)
		{
			// Example: with a base path of "/admin/", the local Path becomes
			// "/admin/Scripts/Shell/ui/empty.js".
			System.Web.UI.ScriptManager.ScriptResourceMapping.AddDefinition("jquery", new ScriptResourceDefinition
			{
				Path = string.Format("{0}Scripts/Shell/ui/empty.js", path),
				CdnPath = "http://ajax.aspnetcdn.com/ajax/jQuery/jquery-1.10.2.min.js",
				CdnDebugPath = "http://ajax.aspnetcdn.com/ajax/jQuery/jquery-1.10.2.js"
			});
		}
	}
}
