using System.Linq;
using System.Web;
using System.Web.UI;
using umbraco.BasePages;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Umbraco.UI
{
	/// <summary>
	/// The client scripts the back-office screens send to the host's back office (its client manager
	/// UmbClientMgr: the content frame, the tree, the modal window and the speech bubble). The pages
	/// call the static members; as IJavaScriptFactory the same scripts are resolved from the
	/// container. URLs below the ZenvaLix console ("/catalog/editproduct.aspx?id=1") are resolved by
	/// the registered IUrlResolver.
	/// </summary>
	public class JavaScriptFactory : IJavaScriptFactory
	{
		/// <summary>
		/// Puts the ZenvaLix client script on the current page, once per page.
		/// </summary>
		public static void RegisterZenvaLixScript()
		{
			var page = HttpContext.Current == null ? null : HttpContext.Current.Handler as Page;
			if (page != null)
			{
				page.ClientScript.RegisterClientScriptInclude(typeof(JavaScriptFactory), "zenvaLix", ResolveUrl("/scripts/ZenvaLix6.js"));
			}
		}

		public static string CreateJavascript(params string[] parts)
		{
			return "<script type=\"text/javascript\">\n" + string.Join("\n", parts) + "\n</script>";
		}

		public static string ContentFrameFunction(string redirectUrl)
		{
			return string.Format("UmbClientMgr.contentFrame('{0}');", Encode(ResolveUrl(redirectUrl)));
		}

		public static string ChildNodeAddedFunction()
		{
			return "UmbClientMgr.mainTree().reloadActionNode();";
		}

		public static string RefreshTree()
		{
			return "UmbClientMgr.mainTree().refreshTree();";
		}

		public static string UpdateNodeText(string nodeId, string newNodeText)
		{
			return string.Format("UmbClientMgr.mainTree().syncTree('{0}', true);", Encode(nodeId));
		}

		public static string UpdateCurrentNodeText(string newNodeText)
		{
			return "UmbClientMgr.mainTree().reloadActionNode();";
		}

		public static string FindAndSelectNode(string nodeId)
		{
			return string.Format("UmbClientMgr.mainTree().syncTree('{0}', true);", Encode(nodeId));
		}

		public static string CloseModalWindowFunction()
		{
			return "UmbClientMgr.closeModalWindow();";
		}

		public static string CloseModalWindowFunction(string url)
		{
			return CloseModalWindowFunction() + ContentFrameFunction(url);
		}

		public static string ShowSpeechBubbleFunction(bool ok, string header, string body)
		{
			return ShowSpeechBubbleFunction(ok ? BasePage.speechBubbleIcon.save : BasePage.speechBubbleIcon.error, header, body);
		}

		public static string ShowSpeechBubbleFunction(BasePage.speechBubbleIcon icon, string header, string body)
		{
			return string.Format("UmbClientMgr.mainWindow().UmbSpeechBubble.ShowMessage('{0}', '{1}', '{2}');", icon, Encode(header), Encode(body));
		}

		public static string OpenModalFunction(string url, string header, int width, int height)
		{
			return string.Format("UmbClientMgr.openModalWindow('{0}', '{1}', true, {2}, {3});", Encode(ResolveUrl(url)), Encode(header), width, height);
		}

		public static string BuildRefreshScript(string redirectUrl)
		{
			return CreateJavascript(ContentFrameFunction(redirectUrl), RefreshTree());
		}

		public static string RefreshChildren()
		{
			return "UmbClientMgr.mainTree().reloadActionNode(false, true);";
		}

		/// <summary>
		/// keyValuePairs is a JSON array of nodes ({"nodeType": "campaign", "id": "1"}); each node's
		/// children are reloaded.
		/// </summary>
		public static string RefreshChildrenFor(string keyValuePairs)
		{
			return string.Format("var nodes = {0}; for (var i = 0; i < nodes.length; i++) {{ UmbClientMgr.mainTree().syncTree(nodes[i].nodeType + '_' + nodes[i].id, true); }}", keyValuePairs);
		}

		/// <summary>
		/// A path below the ZenvaLix console becomes the site's URL; a URL with a scheme or a path
		/// already under the host's path is kept.
		/// </summary>
		private static string ResolveUrl(string url)
		{
			if (url.Contains("://") || url.StartsWith(umbraco.GlobalSettings.Path + "/"))
			{
				return url;
			}
			return ObjectFactory.Instance.Resolve<IUrlResolver>().ResolveUrl(url.StartsWith("/") ? url : "/" + url);
		}

		private static string Encode(string text)
		{
			return HttpUtility.JavaScriptStringEncode(text ?? string.Empty);
		}

		string IJavaScriptFactory.CreateJavascript(params string[] parts) { return CreateJavascript(parts); }
		string IJavaScriptFactory.ContentFrameFunction(string redirectUrl) { return ContentFrameFunction(redirectUrl); }
		string IJavaScriptFactory.ChildNodeAddedFunction() { return ChildNodeAddedFunction(); }
		string IJavaScriptFactory.RefreshTree() { return RefreshTree(); }
		string IJavaScriptFactory.UpdateNodeText(string nodeId, string newNodeText) { return UpdateNodeText(nodeId, newNodeText); }
		string IJavaScriptFactory.UpdateCurrentNodeText(string newNodeText) { return UpdateCurrentNodeText(newNodeText); }
		string IJavaScriptFactory.FindAndSelectNode(string nodeId) { return FindAndSelectNode(nodeId); }
		string IJavaScriptFactory.CloseModalWindowFunction() { return CloseModalWindowFunction(); }
		string IJavaScriptFactory.CloseModalWindowFunction(string url) { return CloseModalWindowFunction(url); }
		string IJavaScriptFactory.ShowSpeechBubbleFunction(bool ok, string header, string body) { return ShowSpeechBubbleFunction(ok, header, body); }
		string IJavaScriptFactory.OpenModalFunction(string url, string header, int width, int height) { return OpenModalFunction(url, header, width, height); }
		string IJavaScriptFactory.BuildRefreshScript(string redirectUrl) { return BuildRefreshScript(redirectUrl); }
		string IJavaScriptFactory.RefreshChildren() { return RefreshChildren(); }
		string IJavaScriptFactory.RefreshChildrenFor(string keyValuePairs) { return RefreshChildrenFor(keyValuePairs); }
	}
}
